/*
 * Builds the lose message once at start: a comment chosen by level kind (present level, hub or any
 * other), a newline, then the control hint for mobile or desktop.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LoseText : MonoBehaviour
{
    public string GameComment;
    public string HubComment;
    public string InfiniteComment;

    public string PCAction;
    public string MobileAction;

    private void Start()
    {
        string s = string.Empty;

        if (LevelManager.IsInPresent1 || LevelManager.IsInPresent2)
        {
            s += InfiniteComment;
        }
        else
        {
            s += LevelManager.IsInHub ? HubComment : GameComment;
        }
        s += "\n";
        s += Application.isMobilePlatform ? MobileAction : PCAction;

        GetComponent<TextMesh>().text = s;
    }
}
