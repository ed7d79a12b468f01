/*
 * Shows the device camera feed on a UI RawImage. The feed only plays if useVideoFeed is set at
 * Start. Each frame, Update matches the aspect ratio to the camera's output, flips vertically when
 * the feed is mirrored, and turns the image back by the reported rotation angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAsBackground : MonoBehaviour
{
    public bool useVideoFeed = false;

    private RawImage image;
    private WebCamTexture camTexture;
    private AspectRatioFitter aspectRatioFitter;

    void Start()
    {
        aspectRatioFitter = GetComponent<AspectRatioFitter>();

        image = GetComponent<RawImage>();

        camTexture = new WebCamTexture(Screen.width, Screen.height);
        image.texture = camTexture;
        if (useVideoFeed)
        {
            camTexture.Play();
        }
    }

    void Update()
    {
        float cwNeeded = (float)camTexture.width / camTexture.height;
        aspectRatioFitter.aspectRatio = cwNeeded;

        float scaleY = camTexture.videoVerticallyMirrored ? -1f : 1f;
        image.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

        // The angle is negated to undo the camera's rotation: a reported 90 becomes a -90 z
        // rotation.
        int orient = -camTexture.videoRotationAngle;
        image.rectTransform.localEulerAngles = new Vector3(0, 0, orient);

    }

    void OnDestroy()
    {
        camTexture.Stop();
    }
}
