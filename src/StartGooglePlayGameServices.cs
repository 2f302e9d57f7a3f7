/*
 * Activates Play Games as the Social platform, then signs in on the first launch or when
 * auto-connect is enabled. After a successful sign-in, it reports every stored secret as a
 * completed achievement.
 */
using UnityEngine;

public class StartGooglePlayGameServices : MonoBehaviour {
    void Start() {
        GooglePlayGames.PlayGamesPlatform.Activate();
        ActivateGooglePlay();
    }

    private void ActivateGooglePlay() {
        if (DataManager.Instance.FirstTimeGooglePlay || DataManager.Instance.ShouldAutoConnectToGooglePlay) {
            Social.localUser.Authenticate((bool success) => {
                Debug.Log("Google Play Authenticate success: " + success);
                // Only the first sign-in attempt sets auto-connect: success enables later
                // automatic sign-ins, while failure disables them.
                if (DataManager.Instance.FirstTimeGooglePlay) {
                    DataManager.Instance.FirstTimeGooglePlay = false;
                    DataManager.Instance.ShouldAutoConnectToGooglePlay = success;
                }

                if (success) {
                    // Each found secret is reported at 100 percent so the achievements match the
                    // locally saved finds.
                    foreach (var foundSecretName in DataManager.Instance.FoundSecretNames) {
                        Social.ReportProgress(Secret.SecretsGoogleIds[foundSecretName], 100, (reported) => {
                            Debug.Log(foundSecretName + " google play achievement succuss: " + reported);
                        });
                    }
                }
            });

        }
    }

}
