/*
 * An editor-made asset holding the global tuning for a run: lives, starting speed, invincibility
 * time, checkpoint spacing and booster timing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSetting", menuName = "CubeHopper/GameSetting", order = 1)]
public class GameSetting : ScriptableObject 
{
    public bool debugLog = true;

    public int maxNumLife = 3;
    public float startGameSpeed = 25.0f;        //游戏开始时设定的速度
    public float startInvincibleDuration = 5.0f;
    public float checkPointInterval = 30.0f;        //set checkpoing
    public float allowedTimeStayOnCrackedCube = 0.2f;
    public float spawnOrangeBoosterInterval = 10.0f;
}
