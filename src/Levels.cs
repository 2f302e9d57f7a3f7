/*
 * Asset holding the level counts that WinRoutine uses to choose the end scene.
 */
using UnityEngine;

[CreateAssetMenu]
public class Levels : ScriptableObject
{
    public int ClassicLevelsCount;
    public int ExtendedLevelsCount;
}
