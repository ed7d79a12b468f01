/*
 * A pickup that, when applied to the cap, adds a score bonus scaled by the current bubble streak,
 * plays a pitched sound, shows a pooled floating score and then deactivates itself. While the flag
 * set by MoveTowardCokeCap is on, Update pulls it toward the cap each frame; OnObjectSpawn clears
 * that flag on reuse.
 */
using UnityEngine;

public class Bubble : Booster {

    public float extraScore = 100f;
    public float pullingforce = 10f;
    bool isMovingTowardCokeCap;

    public override void OnObjectSpawn() {
        base.OnObjectSpawn();
        isMovingTowardCokeCap = false;
    }

    void Update() {
        if(isMovingTowardCokeCap) {
            // pullingforce is a speed in units per second, so at 60 fps a value of 10 moves about
            // 0.17 units a frame, and MoveTowards never overshoots the target.
            float step = pullingforce * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, CokeCapController.Instance.GetCurPosition(), step);
        }
    }

    public override void ApplyBooster(GameObject cap) {
        base.ApplyBooster(cap);

        // The bonus uses the streak before it is incremented below, e.g. base 100 at streak 3
        // gives 300.
        float extraScore = this.extraScore * GameController.Instance.currentBubbleStreak;

        // Streak 1 plays at pitch 1 and each later bubble adds 0.2, so streak 3 gives 1.4, with no
        // upper bound.
        float soundPitch = 1f + (GameController.Instance.currentBubbleStreak - 1f) * 0.2f;

        SoundController.Instance.PlaySound("BubbleSFX", soundPitch);

        GameController.Instance.currentBubbleStreak++;
        GameController.Instance.collectedBubbleCount++;

        CokeCap capInstance = cap.GetComponent<CokeCap>();
        if (capInstance != null) {
            capInstance.Bubble(extraScore);


        }
        GameObject objPooled = ObjectPooler.Instance.SpawnFromPool("ExtraPointUI", transform.position, transform.rotation);
        ExtraScoreUI uiPooled = objPooled.GetComponent<ExtraScoreUI>();
        uiPooled.SetScore(extraScore);

        gameObject.SetActive(false);
    }

    public void MoveTowardCokeCap() {
        isMovingTowardCokeCap = true;
    }

}
