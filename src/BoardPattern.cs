/*
 * Stores one board layout as an editor-made asset: 30 cells (10 rows by 3 columns) flattened into
 * arrays, plus a difficulty level and an item spawn chance.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "BoardInfo", menuName = "CubeHopper/BoardInfo", order = 1)]
public class BoardPattern : ScriptableObject
{
    public const int row = 10;
    public const int column = 3;

    [HideInInspector]
    public int index = 0;
    public DifficultyLevel level;

    [Range(0.0f, 1.0f)]
    public float spawnItemChance = 0.5f;

    public bool[] data = new bool[row * column];

    //store the cube type, serialized
    public IceCubeType[] cubeTypes = new IceCubeType[row*column];
    
}
