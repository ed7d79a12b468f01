/*
 * Shows the tap-position UI on Enter. Each frame it then checks CubeController for a parent object
 * and, once one exists, moves the game to scale-and-rotate.
 */
using UnityEngine;

public class GameTapPositionState : IState {

    public GameTapPositionState() {
    }

    public void Enter() {

        GameUIController.Instance.SetTapPositionUI();

    }

    public void Execute() {

        GameObject cubePlatform = CubeController.Instance.GetParentObject();

        if (cubePlatform != null) {
            GameController.Instance.GoToARScaleAndRotate();
        }
    }

    public void ExecuteLate() {

    }

    public void Exit() {

    }
}
