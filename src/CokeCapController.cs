/*
 * Keeps the single active CokeCap, spawning it from a prefab under the cube platform's parent
 * object and passing play, idle and end calls on to it. Its speeds start from a fresh copy of
 * PlayerSetting data and grow in steps: SetIncreaseRates works out how much to add per step, and
 * each UpdateSpeed call adds it and sends the result to the cap. Every forwarding method does
 * nothing, or returns false, 0 or zero, when no cap exists.
 */
using UnityEngine;

public class CokeCapController : MonoBehaviour
{
    public PlayerSetting cokeCapSetting;
    public GameObject cokeCapPrefab;
    /// <summary>
    /// The one live instance; Spawn destroys any earlier one before creating a new one.
    /// </summary>
    private GameObject cokeCapObject;
    private CokeCap curCokeCap;
    private PlayerSettingData currrentSetting;
    private float groundSpeedIncreaseRate;
    private float jumpingSpeedIncreaseRate;
    private float fallingSpeedIncreaseRate;
    private float animationSpeedIncreaseRate;
    private float rollingSpeedIncreaseRate;

    public static CokeCapController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Spawn()
    {
        if(cokeCapObject != null)
        {
            Destroy(cokeCapObject);
            cokeCapObject = null;
        }

        cokeCapObject = Instantiate(cokeCapPrefab);
        curCokeCap = cokeCapObject.GetComponent<CokeCap>();

        // Parenting to the platform makes the cap move and rotate with it.
        cokeCapObject.transform.SetParent(CubeController.Instance.GetParentObject().transform);

        // A new cap starts at base speeds, with any earlier increments dropped.
        ResetSpeed();
    }

    public void Play()
    {
        if (curCokeCap != null)
        {
            curCokeCap.Play();
        }
    }

    public void End()
    {

        if (curCokeCap != null)
        {
            curCokeCap.capObject.SetActive(false);
        }
    }

    public void Idle()
    {

        if (curCokeCap != null)
        {
            curCokeCap.Idle();
        }
    }

    public void SetIncreaseRates(float startCubeSpeed, float increaseCubeSpeedRate)
    {
        // Each increment is scaled by the cap's own base relative to the cube's starting speed;
        // with a start of 2, an increase of 0.1 and a groundSpeed of 4, each UpdateSpeed call adds
        // 0.2, so the cap keeps pace in proportion.
        groundSpeedIncreaseRate = increaseCubeSpeedRate * cokeCapSetting.groundSpeed / startCubeSpeed;
        jumpingSpeedIncreaseRate = increaseCubeSpeedRate * cokeCapSetting.jumpingSpeed / startCubeSpeed;
        fallingSpeedIncreaseRate = increaseCubeSpeedRate * cokeCapSetting.fallingSpeed / startCubeSpeed;
        rollingSpeedIncreaseRate = increaseCubeSpeedRate * cokeCapSetting.rollingSpeed / startCubeSpeed;
        // Animation speed has no setting base here, so it grows by the cube rate divided by the
        // start speed.
        animationSpeedIncreaseRate = increaseCubeSpeedRate / startCubeSpeed;
    }

    public void ResetSpeed()
    {
        // A fresh copy from the settings, so increments from UpdateSpeed are discarded.
        currrentSetting = PlayerSetting.GetPlayerSettingData(cokeCapSetting);

        if (curCokeCap != null)
        {
            curCokeCap.UpdateAnimationSpeed(currrentSetting);
        }
    }

    public void UpdateSpeed()
    {
        if (curCokeCap != null)
        {
            // The rates stay 0 until SetIncreaseRates runs, so this only re-sends the current
            // speeds.
            currrentSetting.fallingSpeed += fallingSpeedIncreaseRate;
            currrentSetting.jumpingSpeed += jumpingSpeedIncreaseRate;
            currrentSetting.groundSpeed += groundSpeedIncreaseRate;
            currrentSetting.animationSpeed += animationSpeedIncreaseRate;

            currrentSetting.rollingSpeed += rollingSpeedIncreaseRate;

            curCokeCap.UpdateAnimationSpeed(currrentSetting);
        }
    }

    public bool IsInvincible()
    {
        if (curCokeCap != null)
        {
            IState state = curCokeCap.GetCurrentState();

            // Only the CokeCapStateInvincible state counts as invincible.
            if(state is CokeCapStateInvincible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public float GetDecelerationSpeed()
    {
        if (curCokeCap != null)
        {
            return curCokeCap.DecelerationSpeed;
        }

        return 0;
    }

    public Vector3 GetCurPosition()
    {
        if (curCokeCap != null)
        {
            return curCokeCap.transform.position;
        }

        return Vector3.zero;
    }
}
