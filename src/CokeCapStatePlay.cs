/*
 * Main play state. Enter restores ground speed, rolling and the run animation; Execute advances
 * the orange spawn timer; ExecuteLate turns swipes into lane and jump changes and moves the cap,
 * either toward the lane target on the ground, up to a peak while jumping, or down until it lands.
 * A swipe up while the cap is falling is buffered and retried each frame until it lands. The
 * invincible state extends this one.
 */
using UnityEngine;

public class CokeCapStatePlay : IState {

    protected CokeCap cokeCap;
    /// <summary>
    /// Absolute y of the jump peak: the lane target's y plus the jump height.
    /// </summary>
    protected float maxJumpHeight;
    /// <summary>
    /// Step speed for MoveTowards: ground speed at rest, shrinking while rising and growing while
    /// falling.
    /// </summary>
    protected float currentSpeed;
    /// <summary>
    /// A swipe up received while falling, kept until the cap lands and can jump.
    /// </summary>
    protected bool cachedJumpEvent;
    protected float groundOffsetY = 2f;
    /// <summary>
    /// Subtracted from currentSpeed per second while rising and added while falling.
    /// </summary>
    protected float jumpingAcc = 50f;

    public CokeCapStatePlay(CokeCap cokeCap) {
        this.cokeCap = cokeCap;

    }

    public virtual void Enter() {
        currentSpeed = cokeCap.currentGroundSpeed;
        cokeCap.Roll(true);

        cokeCap._animator.SetFloat("speed", 1f);

        SoundController.Instance.ApplyNormalSnapshot();

        cokeCap.enterCrackedIceTime = -1;

        cokeCap.jumpEvents.Clear();


        cokeCap.capObject.SetActive(true);
    }

    public virtual void Execute() {
        GameController.Instance.UpdateSpawnOrangeTime();
    }

    public virtual void ExecuteLate() {

        // The slowdown decays here, so it only shrinks while a play state is active.
        cokeCap.UpdateDecelerationSpeed(Time.deltaTime);


        bool isJumpingEvent = false;
        if (Swipe.Instance.SwipeLeft) {
            // The lane index stays within 0 to 2, and the turn sound plays only when the lane
            // really changes.
            if (cokeCap.curPositionIndex > 0) {
                cokeCap.curPositionIndex--;
                SoundController.Instance.PlaySound("TurningSFX");
            }

            // Changing lane mid-jump ends the rise, so the cap starts falling from its current
            // height.
            if (cokeCap.isJumping) {
                cokeCap.isJumping = false;
            }

            cachedJumpEvent = false;
            // Speed goes back to ground speed; an airborne cap then falls, accelerating from that
            // value.
            currentSpeed = cokeCap.currentGroundSpeed;
        }

        if (Swipe.Instance.SwipeRight) {
            if (cokeCap.curPositionIndex < 2) {
                cokeCap.curPositionIndex++;
                SoundController.Instance.PlaySound("TurningSFX");
            }

            if (cokeCap.isJumping) {
                cokeCap.isJumping = false;
            }

            cachedJumpEvent = false;
            currentSpeed = cokeCap.currentGroundSpeed;
        }

        if (Swipe.Instance.SwipeUp || cachedJumpEvent) {
            cachedJumpEvent = false;

            // Grounded: jump now. Falling: buffer it. Still rising: the swipe is dropped.
            if (!cokeCap.isJumping && cokeCap.isGround) {
                isJumpingEvent = true;
            }
            else if (!cokeCap.isJumping && !cokeCap.isGround) {
                cachedJumpEvent = true;
            }
        }

        // A swipe down cancels the rise and any buffered jump, so an airborne cap starts falling
        // at ground speed.
        if (Swipe.Instance.SwipeDown) {
            if (cokeCap.isJumping) {
                cokeCap.isJumping = false;
            }

            cachedJumpEvent = false;
            currentSpeed = cokeCap.currentGroundSpeed;
        }

        Vector3 desPosition = cokeCap.positionObjects[cokeCap.curPositionIndex].transform.position;
        if (cokeCap.isGround) {
            //Jump Check

            if(isJumpingEvent) {
                cokeCap.isGround = false;
                cokeCap.isJumping = true;
                // The peak is relative to the lane target, not to the cap's current height.
                maxJumpHeight = cokeCap.positionObjects[cokeCap.curPositionIndex].transform.position.y + cokeCap.currentJumpHeight;

                SoundController.Instance.PlaySound("JumpingSFX");

                currentSpeed = cokeCap.currentJumpingSpeed;
                cachedJumpEvent = false;

                //Player Animation Falling

                cokeCap._animator.SetFloat("speed", 0);
            }

            cokeCap.shadow.SetActive(true);
            cokeCap.sparkles.SetActive(true);

            // On the ground the cap slides toward the lane target at currentSpeed, which makes
            // lane changes gradual.
            cokeCap.transform.position = Vector3.MoveTowards(cokeCap.transform.position, desPosition, Time.deltaTime * currentSpeed);

            //  cokeCap.enterCrackedIceTime -1 means still not step on ice
            if (!Mathf.Approximately(cokeCap.enterCrackedIceTime, -1) && 
                Time.time - cokeCap.enterCrackedIceTime > CubeController.Instance.currentAllowedTimeStayOnCrackedCube + 0.2f) {

                //Cap jump successfully in time
                //Generate Jump call out message
                if(Random.Range(0,2) == 0) {
                    // The integer Random.Range excludes its max, so each message has an even
                    // chance.
                    GameUIController.Instance.gamePlayUI.Feedback("CLOSE CALL!", true, 1f);
                }
                else {
                    GameUIController.Instance.gamePlayUI.Feedback("NICE SAVE!!", true, 1f);
                }

                // Reset so the message appears once per cracked cube; e.g. with an allowed stay of
                // 0.5 s it shows once 0.7 s have passed since entry and the cap is still in play.
                cokeCap.enterCrackedIceTime = -1;
            }


        }
        else {
            cokeCap.shadow.SetActive(false);
            cokeCap.sparkles.SetActive(false);

            if (cokeCap.isJumping) {
                // With jumping speed 50 and acceleration 50 the speed would hit zero after 1 s; it
                // is then restored to jumping speed so the cap never stalls below the peak.
                currentSpeed -= jumpingAcc * Time.deltaTime;
                if(currentSpeed <= 0) {
                    currentSpeed = cokeCap.currentJumpingSpeed;
                }
                desPosition.y = maxJumpHeight;

                cokeCap.transform.position = Vector3.MoveTowards(cokeCap.transform.position, desPosition, Time.deltaTime * currentSpeed);

                // Within 0.1 of the peak the rise ends, and the next frame falls starting from the
                // speed left over.
                if (cokeCap.transform.position.y >= maxJumpHeight - 0.1f) {
                    cokeCap.isJumping = false;
                }
            }
            else {
                currentSpeed += jumpingAcc * Time.deltaTime;
                cokeCap.transform.position = Vector3.MoveTowards(cokeCap.transform.position, desPosition, Time.deltaTime * currentSpeed);
                // Landing counts within 0.1 above the lane target's height.
                if (cokeCap.transform.position.y <= cokeCap.positionObjects[cokeCap.curPositionIndex].transform.position.y + 0.1f) {
                    //Player Animation Touch Ground
                    cokeCap._animator.SetFloat("speed", 1f);

                    // currentSpeed keeps the value reached while falling and is used for ground
                    // movement until a swipe resets it.
                    cokeCap.isGround = true;

                    SoundController.Instance.PlaySound("LandSFX");
                }
            }
        }
    }

    public virtual void Exit() {
    }
}
