/*
 * Invincible variant of the play state: it keeps the inherited lane, jump and landing movement,
 * and adds the super sound snapshot, SUPER feedback and the cube controller's invincible mode on
 * entry. Each frame it fills blank cells and pulls nearby bubbles toward the cap. Once the game
 * controller's duration has elapsed it calls the cap's Play, and that state change runs Exit,
 * which turns invincible mode back off.
 */
using UnityEngine;

public partial class CokeCapStateInvincible : CokeCapStatePlay {

    private float startInvincibleTime;
    private Vector3 halfExtents;
    private int NumRowFill = 3;

    public CokeCapStateInvincible(CokeCap cokeCap) : base(cokeCap) { }

    public override void Enter() {
        // base.Enter applies the normal snapshot, so the super snapshot has to come after it.
        base.Enter();

        SoundController.Instance.ApplySuperSnapshot();
        SoundController.Instance.PlaySound("OrangeSFX");
        startInvincibleTime = Time.time;

        GameUIController.Instance.gamePlayUI.Feedback("SUPER", false, 1f);
        CubeController.Instance.InvincibleMode(true);

        GameController.Instance.SetSpawnOrangeTime();
        // Three cube sizes per axis, e.g. a cube size of (1, 0.5, 1) gives half extents (3, 1.5,
        // 3).
        halfExtents = CubeController.Instance.GetCubeSize() * 3;
    }

    public override void Execute() {


        base.Execute();

        CubeController.Instance.FillBlankSpace(NumRowFill, false);

        Vector3 curPosition = CokeCapController.Instance.GetCurPosition();
        Collider[] boxes = Physics.OverlapBox(curPosition, halfExtents );
        foreach(Collider co in boxes) {
            Bubble bubble = co.GetComponent<Bubble>();
            if(bubble) {
                bubble.MoveTowardCokeCap();

                //Unset bubble parent
                if (bubble.transform.parent) {
                    // The cube turns normal so the end-of-line trigger no longer resets the streak
                    // for a bubble that is being pulled in, and unparenting stops the bubble from
                    // scrolling away with its cube.
                    Cube cube = bubble.transform.parent.GetComponent<Cube>();
                    if (cube) {
                        cube.type = IceCubeType.NORMAL;
                    }
                    bubble.transform.parent = null;
                }
            }
        }


        if (Time.time - startInvincibleTime > GameController.Instance.currentInvincibleDuration) {
            cokeCap.Play();
        }


    }

    public override void ExecuteLate() {
        base.ExecuteLate();
    }

    public override void Exit() {
        base.Exit();
        SoundController.Instance.PlaySound("OrangeSFX");
        CubeController.Instance.InvincibleMode(false);
        GameController.Instance.SetSpawnOrangeTime();
    }
}
