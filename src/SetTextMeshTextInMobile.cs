/*
 * On mobile platforms, swaps the TextMesh text for a mobile variant and turns literal \n sequences
 * into real line breaks.
 */
using UnityEngine;

public class SetTextMeshTextInMobile : MonoBehaviour {

    public string TextInMobile;

    [SerializeField]
    private TextMesh _textMesh;

    private void Start() {
        if (Application.isMobilePlatform) {
            _textMesh.text = this.TextInMobile.Replace("\\n", "\n");
        }
    }
    private void Update() {

    }
}
