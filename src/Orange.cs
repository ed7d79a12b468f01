using UnityEngine;

public class Orange : Booster
{
    public override void OnObjectSpawn()
    {
        base.OnObjectSpawn();
    }

    /// <summary>
    /// Collecting an orange counts it, reports it, makes the cap invincible and then hides the
    /// booster.
    /// </summary>
    public override void ApplyBooster(GameObject cap)
    {
        base.ApplyBooster(cap);

        //update GameController's orange count
        GameController.Instance.collectedOrangeCount++;

        //send analytic data
        AnalyticsController.GameAction("Cherry Captured");

        //apply invincible
        cap.SendMessage("Invincible");

        //disable gameObject
        gameObject.SetActive(false);

    }
}
