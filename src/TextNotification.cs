/*
 * Sets the level caption at start from the selected game mode, the level number and any special
 * mode that is active.
 */
using UnityEngine;

public class TextNotification : MonoBehaviour {

    [SerializeField]
    private TextMesh _textMesh;

    private void Start() {
        if (LevelManager.GameModeToPlay == LevelManager.GameMode.Extended)
            _textMesh.text = "Level #" + LevelManager.LevelToPlay;

        if (LevelManager.GameModeToPlay == LevelManager.GameMode.Classic) {
            _textMesh.text = "Classic Level #" + LevelManager.LevelToPlay;
        }

        // The checks run in order and a later match overwrites earlier text, so present-level and
        // Maze captions take priority over the mode captions. If nothing matches, the text stays
        // unchanged.
        if (LevelManager.IsInPresent1) {
            _textMesh.text = "Level " + DataManager.Instance.Present1Level + " out of " + DataManager.PRESENT_1_LEVELS_AMOUNT;
        }

        if (LevelManager.IsInPresent2) {
            _textMesh.text = "Level " + DataManager.Instance.Present2Level + " out of " + DataManager.PRESENT_2_LEVELS_AMOUNT;
        }

        if (LevelManager.GameModeToPlay == LevelManager.GameMode.Custom && LevelManager.CustomLevelNameToPlay == "Maze001") {
            _textMesh.text = "The Maze";
        }
    }


}
