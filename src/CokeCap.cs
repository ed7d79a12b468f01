/*
 * Player cap whose behaviour is delegated to a state machine of idle, play, invincible and dead
 * states, each built with this cap and ticked from Update and LateUpdate. The public fields are
 * the shared state those states read and write: lane targets from the cube controller, the lane
 * index, jump and ground flags, and speeds copied from a settings record. The deceleration pair is
 * a temporary slowdown captured when idle is left, decayed each play frame and cleared on idle or
 * death.
 */
using UnityEngine;
using System.Collections.Generic;

public class CokeCap : MonoBehaviour {

    /// <summary>
    /// The states index this with curPositionIndex from 0 to 2, so it needs at least three entries.
    /// </summary>
    [HideInInspector]
    public GameObject[] positionObjects;
    [HideInInspector]
    public bool isJumping;
    [HideInInspector]
    public int curPositionIndex = 0;
    [HideInInspector]
    public float currentGroundSpeed = 50f;
    [HideInInspector]
    public float currentJumpingSpeed = 50f;
    [HideInInspector]
    public float currentFallingSpeed = 50f;
    [HideInInspector]
    public float currentRollingSpeed = 10f;
    [HideInInspector]
    public float currentJumpHeight = 10f;

    [HideInInspector]
    public bool isGround = true;

    [HideInInspector]
    public IceCubeType jumpOverIceType;

    /// <summary>
    /// Time the cap entered a cracked cube, or -1 when no cracked-cube entry is pending; the play
    /// state resets it once the cap has outlasted the allowed stay.
    /// </summary>
    [HideInInspector]
    public float enterCrackedIceTime = -1;

    /// <summary>
    /// Created in Start, which must run before play is entered because the play state clears this
    /// list on entry.
    /// </summary>
    [HideInInspector]
    public List<IceCubeType> jumpEvents;

    public Animator _animator;
    public GameObject capObject;
    public GameObject invincibleParticle;
    public GameObject spawnParticle;
    public GameObject deadParticle;
    public GameObject shadow;
    public GameObject sparkles;

    public float DecelerationSpeed { get { return decelerationSpeed; } }

    /// <summary>
    /// Owns the current state; every ChangeState call here builds a fresh state object bound to
    /// this cap.
    /// </summary>
    private StateMachine cokeCapStateMachine = new StateMachine();
    private float decelerationSpeed;
    private float decelerationSpeedRate;

    // Use this for initialization
    void Start () {
        //Get the move target object from the cube controller
        positionObjects = CubeController.Instance.GetCokeCapMoveTargetObjects();



        // Guarantees a Rotater exists so Roll always finds one to start or stop.
        Rotater rt = capObject.GetComponent<Rotater>();
        if(rt == null) {
            capObject.AddComponent<Rotater>();
        }

        //Change to idle state
        cokeCapStateMachine.ChangeState(new CokeCapStateIdle(this));

        jumpEvents = new List<IceCubeType>();
	}

    //Update called once per frame
    void Update() {
        cokeCapStateMachine.ExecuteStateUpdate();
    }

    private void LateUpdate() {
        cokeCapStateMachine.ExecuteStateLateUpdate();
    }

    public void Play() {
        invincibleParticle.SetActive(false);
        cokeCapStateMachine.ChangeState(new CokeCapStatePlay(this));
    }

    public void StepOnBlankSpace() {
        IState curState = GetCurrentState();
        // Repeat calls while already dead are ignored, so cracked and blank cubes reporting every
        // physics step cannot restart the death sequence.
        if(curState is CokeCapStateDead) {
            return;
        }

        cokeCapStateMachine.ChangeState(new CokeCapStateDead(this));
    }

    public void StepOnCrackedCube() {
    }

    /// <summary>
    /// Change Cap to idle state
    /// </summary>
    public void Idle() {
        cokeCapStateMachine.ChangeState(new CokeCapStateIdle(this));
    }

    /// <summary>
    /// Change cap to invincible state
    /// </summary>
    public void Invincible() {
        // The particle is turned off again in Play, which the invincible state calls when its time
        // runs out.
        invincibleParticle.SetActive(true);
        cokeCapStateMachine.ChangeState(new CokeCapStateInvincible(this));
    }


    /// <summary>
    /// Cap Rolling
    /// </summary>
    /// <param name="roll"></param>
    public void Roll(bool roll) {
        if (roll) {
            Rotater rt = capObject.GetComponent<Rotater>();
            if (rt != null) {
                rt.Roll(currentRollingSpeed);
            }
        }
        else {
            Rotater rt = capObject.GetComponent<Rotater>();
            if (rt != null) {
                rt.Stop();
            }
        }
    }

    /// <summary>
    /// Add extra point from bubble
    /// </summary>
    /// <param name="extraPoint"></param>
    public void Bubble(float extraPoint) {
        GameController.Instance.currentScore += extraPoint;
    }



    /// <summary>
    /// Update cap speed 
    /// </summary>
    /// <param name="currentSetting"></param>
    public void UpdateAnimationSpeed(PlayerSettingData currentSetting) {
        // Only stored here; the states read these values when they next move, jump or roll the
        // cap.
        currentGroundSpeed = currentSetting.groundSpeed;
        currentJumpingSpeed = currentSetting.jumpingSpeed;
        currentFallingSpeed = currentSetting.fallingSpeed;
        currentJumpHeight = currentSetting.jumpHeight;
        currentRollingSpeed = currentSetting.rollingSpeed;
    }

    public IState GetCurrentState() {
        return cokeCapStateMachine.CurrentState;
    }

    public void CreateDeadParticle() {
        Instantiate(deadParticle, transform.position, transform.rotation);
    }

    public void CreateSpawnParticle() {
        Instantiate(spawnParticle, transform.position, transform.rotation);
    }

    public void ResetDecelerationSpeed() {
        decelerationSpeed = 0;
        decelerationSpeedRate = 0;
    }

    public void SetDecelerationSpeed() {
        decelerationSpeed = GameController.Instance.GetSpeedIncreasedSinceStart();
        // A tenth of the captured speed per second, so e.g. 20 gained gives a drop of 2 per
        // second.
        decelerationSpeedRate = decelerationSpeed / 10;
    }

    public void UpdateDecelerationSpeed(float delta) {
        // Clamped, so the slowdown ends at 0 after 10 seconds.
        decelerationSpeed = Mathf.Max(0, decelerationSpeed - decelerationSpeedRate * delta);
    }
}
