using UnityEngine;

/// <summary>
/// Reports per frame whether two fingers are moving closer (PinchIn) or further apart (PinchOut).
/// </summary>
public class Pinch : MonoBehaviour
{
    private float deltaMagnitudeDiff;
    private bool pinchIn = false;
    private bool pinchOut = false;

    public static Pinch Instance;

    private Vector2 touchZeroPrevPos = Vector2.zero;
    private Vector2 touchOnePrevPos = Vector2.zero;

    public bool PinchIn
    {
        get
        {
            return pinchIn;
        }
    }

    public bool PinchOut
    {
        get
        {
            return pinchOut;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {        
        // The flags are cleared every frame, so they are true only in the frame where the movement
        // happened.
        pinchIn = pinchOut = false;
        //If two touches detected
        if(Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            //also gets prevPosition of your touch (where your finger is at the previous update)
            touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            //calculate the distance (magnitude) between two fingers
            float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            //calculate the difference between two finger magnitudes
            deltaMagnitudeDiff = prevMagnitude - currentMagnitude;

            //check the delta movement
            if (deltaMagnitudeDiff > 0)
            {
                pinchIn = true;
            }   
            else if (deltaMagnitudeDiff < 0)
            {
                pinchOut = true;
            }
            else
            {
                pinchIn = pinchOut = false;
            }
        }
    }
}
