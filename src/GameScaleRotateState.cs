/*
 * Places a cube platform at a spawn point and lets the player pinch to scale it and swipe to
 * rotate it. Enter resets the game, builds the platform, fits it onto the chosen plane and hides
 * it. About 0.2 seconds later, Execute turns the platform toward the camera and shows it. After
 * that, in aim mode, the platform follows the aimed plane position. Every frame, pinch and
 * one-finger swipe input is passed to ARPlaneChooser.
 */
using UnityEngine;

public partial class GameScaleRotateState : IState {

    float startTime;

    Vector3 spawnPosition;

    bool isFaceToCamera = false;

    GameObject cubePlatform;

    float scaleValue = 0.5f;
    float scaleChangeRate = 0.01f;

    float currentRotateAmount = 0;

    public GameScaleRotateState(Vector3 spawnPosition) {
        this.spawnPosition = spawnPosition;
    }

    public void Enter() {

        // Resetting these fields means each new Enter starts at 0.5 scale, zero rotation and not
        // yet facing the camera.
        scaleValue = 0.5f;

        currentRotateAmount = 0;

        isFaceToCamera = false;

        GameController.Instance.Reset();

        cubePlatform = CubeController.Instance.InitIceCubePlatform(spawnPosition, true);

        CokeCapController.Instance.Spawn();

        ARPlaneChooser.Instance.FitOnPlane(cubePlatform);

        // The platform stays hidden until RotateTowardCamera turns it toward the camera and shows
        // it.
        cubePlatform.SetActive(false);


        GameUIController.Instance.SetScaleRotateUI();

        startTime = Time.time;

    }
    public void Execute() {
        float deltaTime = Time.time - startTime;

        if (deltaTime > 0.2f) {
            // The isFaceToCamera flag makes the turn-and-show happen only once per Enter.
            if (!isFaceToCamera) {

                RotateTowardCamera();
            }
        }

        if (ARPlaneChooser.Instance.planeChooserMode == PlaneChooserMode.AIM) {

            if (isFaceToCamera) {
                Vector3 currentPos = ARPlaneChooser.Instance.GetPositionOnPlane();

                // A zero vector from GetPositionOnPlane is treated as no position, so the platform
                // stays where it is.
                if (currentPos != Vector3.zero) {
                    CubeController.Instance.UpdatePosition(currentPos);
                }
            }
        }

        //Pinch to resize
        if (Pinch.Instance.PinchIn) {

            // Shrinking happens only while the scale is above 0.01. For example, 0.015 drops to
            // 0.005 and then stops, so the scale stays positive.
            if (scaleValue > scaleChangeRate) {

                scaleValue -= scaleChangeRate;
            }

            ARPlaneChooser.Instance.SetScale(scaleValue);
        }

        if (Pinch.Instance.PinchOut) {
            scaleValue += scaleChangeRate;
            if (scaleValue > 0.9f) {
                scaleValue = 0.9f;
            }

            ARPlaneChooser.Instance.SetScale(scaleValue);
        }


        //Swipe to rotate
        if (Input.touchCount == 1)//this condition prevent spread fingers
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Moved) {
                // A 100-pixel horizontal drag adds 5 degrees. C# % keeps the sign, so the value
                // stays within -360 to 360.
                currentRotateAmount += touch.deltaPosition.x / 20f;
                currentRotateAmount = currentRotateAmount % 360;

                ARPlaneChooser.Instance.SetRotate(currentRotateAmount);
            }
        }
    }

    public void ExecuteLate() {

    }

    public void Exit() {

    }

    void RotateTowardCamera() {

        isFaceToCamera = true;

        CubeController.Instance.FaceToCamera();

        ARPlaneChooser.Instance.SetScale(scaleValue);

        cubePlatform.SetActive(true);
    }
}
