/*
 * Slider and button handlers for placing the board in AR. Slider values pass straight to scale,
 * rotation and platform height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleRotateUI : MonoBehaviour
{
    public void ScaleChange(Slider slider)
    {
        float value = slider.value;
        ARPlaneChooser.Instance.SetScale(value);
    }

    public void RotateChange(Slider slider)
    {
        float value = slider.value;
        ARPlaneChooser.Instance.SetRotate(value);
    }

    public void HeightChange(Slider slider)
    {
        float value = slider.value;
        CubeController.Instance.SetPlatformHeight(value);
    }

    /// <summary>
    /// Plane visuals are turned off and the cube placement is fixed, then 10 rows of blank space
    /// are filled before play begins.
    /// </summary>
    public void PressPlay()
    {
        //analytic: valid game start
        AnalyticsController.START_GAME();

        ARPlaneChooser.Instance.DisablePlanes();
        CubeController.Instance.DonePositionCube();
        CubeController.Instance.FillBlankSpace(10, false);
        GameController.Instance.StartGame();
    }
}
