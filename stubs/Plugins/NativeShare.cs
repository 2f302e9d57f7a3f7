// Stand-in for the native share sheet plug-in: there is no share sheet here, so it prints what it
// would share and with which file.
using System.IO;
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        var file = File.Exists(filePath) ? filePath : "no file";
        Debug.Log($"NativeShare: \"{body}\" {url} subject \"{subject}\" with {file} ({mimeType}){(chooser ? " chooser \"" + chooserText + "\"" : string.Empty)}");
    }
}
