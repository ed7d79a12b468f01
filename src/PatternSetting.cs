/*
 * An asset listing the board patterns available for play, with a flag for random order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PatternSetting", menuName = "CubeHopper/PatternSetting", order = 1)]
public class PatternSetting : ScriptableObject 
{
    public List<BoardPattern> patterns;
    public bool randomPattern = true;
}
