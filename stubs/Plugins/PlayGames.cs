// Stand-in for the play-games sign-in plug-in. Sign-in itself goes through UnityEngine.Social,
// whose stand-in signs nobody in.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            Debug.Log("PlayGamesPlatform: activated");
        }
    }
}
