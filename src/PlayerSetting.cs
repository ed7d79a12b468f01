/*
 * PlayerSetting is an editor asset holding the player's movement tuning: jump height and ground,
 * jump, fall and roll speeds. PlayerSettingData is a plain class with the same fields, filled from
 * an asset by GetPlayerSettingData.
 */
using UnityEngine;


public class PlayerSettingData
{
    public float jumpHeight;

    public float groundSpeed;
    public float jumpingSpeed;
    public float fallingSpeed;
    public float rollingSpeed;
    public float animationSpeed = 1.0f;
}

[CreateAssetMenu(fileName = "PlayerSetting", menuName = "CubeHopper/PlayerSetting", order = 1)]
public class PlayerSetting : ScriptableObject 
{
    //PlayerMovement
    public float jumpHeight = 11.0f;

    public float groundSpeed = 55.0f;
    public float jumpingSpeed = 25.0f;
    public float fallingSpeed = 25.0f;
    public float rollingSpeed = 150.0f;
    [HideInInspector]
    public float animationSpeed = 1.0f;

    /// <summary>
    /// Copies the five tuning values from another setting and always resets animationSpeed to 1.
    /// </summary>
    public PlayerSetting(PlayerSetting setting)
    {
        jumpHeight = setting.jumpHeight;
        groundSpeed = setting.groundSpeed;
        jumpingSpeed = setting.jumpingSpeed;
        fallingSpeed = setting.fallingSpeed;
        rollingSpeed = setting.rollingSpeed;
        animationSpeed = 1.0f;
    }

    /// <summary>
    /// Builds a new PlayerSettingData from the asset. animationSpeed is forced to 1.0 whatever the
    /// asset holds.
    /// </summary>
    public static PlayerSettingData GetPlayerSettingData(PlayerSetting setting)
    {
        PlayerSettingData pData = new PlayerSettingData();

        pData.jumpHeight = setting.jumpHeight;
        pData.groundSpeed = setting.groundSpeed;
        pData.jumpingSpeed = setting.jumpingSpeed;
        pData.fallingSpeed = setting.fallingSpeed;
        pData.rollingSpeed = setting.rollingSpeed;
        pData.animationSpeed = 1.0f;

        return pData;
    }

}
