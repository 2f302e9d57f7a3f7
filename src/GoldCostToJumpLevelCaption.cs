using System;
using UnityEngine;

public class GoldCostToJumpLevelCaption : MonoBehaviour
{
    [SerializeField] private TextMesh _textMesh;
    [SerializeField] private GameObject _icon;
    
    public int Level;
    public int Cost;

    // Start is called before the first frame update
    private void Start()
    {
        // The n0 format adds group separators, e.g. 12345 shows as "12,345" under an English
        // culture.
        _textMesh.text = "<color=red>Level " + Level + "</color>" + "\n   " + String.Format("{0:n0}", Cost);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
