/*
 * Death state: Enter sets a fall target straight below the cap, hides shadow and sparkles, stops
 * rolling and slowdown, resets the bubble streak, ends the cube controller and plays the fail
 * sound. Execute drops the cap toward the target while a coroutine hides the model, spawns the
 * death particle and finally calls the game controller's End.
 */
using UnityEngine;
using System.Collections;

public partial class CokeCapStateDead : IState {

    private CokeCap cokeCap;
    private Vector3 fallingTargetPosition;


    public CokeCapStateDead(CokeCap cokeCap) {
        this.cokeCap = cokeCap;
    }

    public void Enter() {
        fallingTargetPosition = cokeCap.transform.position;
        // Only y changes, so the cap falls straight down three spawn heights.
        fallingTargetPosition.y = cokeCap.transform.position.y - CubeController.Instance.spawnheight * 3f;

        cokeCap.shadow.SetActive(false);
        cokeCap.sparkles.SetActive(false);

        cokeCap.ResetDecelerationSpeed();
        cokeCap.Roll(false);

        SoundController.Instance.ApplyLowpassSnapshot();

        //Reset bubble streak
        GameController.Instance.currentBubbleStreak = 1;
        CubeController.Instance.End();

        SoundController.Instance.PlaySound("CapFailSFX");

        // The coroutine runs on the cap because this state is not a MonoBehaviour.
        cokeCap.StartCoroutine(fallingSequence());
    }

    private IEnumerator fallingSequence() {
        yield return new WaitForSeconds(0.2f);
        cokeCap.capObject.SetActive(false);
        cokeCap.CreateDeadParticle();
        // End is called 0.7 s in total after entering the state.
        yield return new WaitForSeconds(0.5f);

        GameController.Instance.End();
    }

    public void Execute() {
        cokeCap.transform.position = Vector3.MoveTowards(cokeCap.transform.position, fallingTargetPosition, Time.deltaTime * cokeCap.currentFallingSpeed);
    }

    public void ExecuteLate() {
    }

    public void Exit() {
    }
}
