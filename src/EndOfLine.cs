/*
 * An end-of-track trigger that recycles cubes reaching it: flagged cubes add one or two rows and
 * 10 points, a bubble tile passing uncollected resets the streak, and every cube is melted.
 */
using UnityEngine;

public class EndOfLine : MonoBehaviour {

    public bool spawnCheckPointRow;

    public static EndOfLine Instance;

    void Awake() {
        Instance = this;
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("CUBE")) {

            Cube cube = other.GetComponent<Cube>();
            if (cube.canSendCreateEvent) {

                int maxCubeCount = CubeController.Instance.maxCubeCount;
                // Below the limit an extra plain row is added so the track refills toward
                // maxCubeCount.
                if (CubeController.Instance.cubeCount < maxCubeCount) {
                    CubeController.Instance.CreateNewRow(false);
                }

                CubeController.Instance.CreateNewRow(spawnCheckPointRow);
                // The checkpoint request is used only for the next row, then cleared.
                spawnCheckPointRow = false;




                GameController.Instance.currentScore += 10;

            }

            //Reset bubble streak if miss the bubble
            if (cube.type == IceCubeType.BOOSTER_BUBBLE) {
                GameController.Instance.currentBubbleStreak = 1;
            }


            //melt the cube
            cube.Melt();
        }
    }
}
