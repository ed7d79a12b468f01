/*
 * Idle state that snaps the cap to the middle lane target, stops rolling and slowdown, then
 * reveals the model and shadow 0.3 s after a spawn particle. Leaving idle captures the
 * deceleration speed.
 */
using UnityEngine;
using System.Collections;

public class CokeCapStateIdle : IState {

    private CokeCap cokeCap;

    public CokeCapStateIdle(CokeCap cokeCap) {
        this.cokeCap = cokeCap;

    }

    public void Enter() {
        // Index 1 is the middle of the three lanes the play state moves between.
        cokeCap.curPositionIndex = 1;
        cokeCap.Roll(false);
        cokeCap.ResetDecelerationSpeed();


        cokeCap.transform.position = cokeCap.positionObjects[cokeCap.curPositionIndex].transform.position;
        cokeCap.transform.rotation = cokeCap.positionObjects[cokeCap.curPositionIndex].transform.rotation;

        cokeCap.sparkles.SetActive(false);

        cokeCap.StartCoroutine(SpawnSequence());
    }

    private IEnumerator SpawnSequence() {
        cokeCap.CreateSpawnParticle();
        cokeCap._animator.SetFloat("speed", 0);
        cokeCap._animator.SetBool("fail", false);

        // The model and shadow stay hidden for 0.3 s after the spawn particle appears.
        yield return new WaitForSeconds(0.3f);

        cokeCap.shadow.SetActive(true);
        cokeCap.capObject.SetActive(true);
    }

    public void Execute() {
    }

    public void ExecuteLate() {
    }

    public void Exit() {
        //Get the decelerate speed
        cokeCap.SetDecelerationSpeed();
    }
}
