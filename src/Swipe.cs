/*
 * Turns the first touch into per-frame gesture flags: a touch that begins and ends without moving
 * past the threshold counts as a tap, and a drag past the threshold is classed as left, right, up
 * or down by its larger axis. Every flag is cleared at the start of each Update, so each is true
 * for one frame only.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
    public static Swipe Instance;

    private bool tap, swipeLeft, swipeRight, swipeUp, swipeDown;
    private bool isDraging = false;
    private Vector2 startTouch, swipeDelta;

    /// <summary>
    /// Distance in screen pixels the touch must move before it counts as a swipe.
    /// </summary>
    private float swapThreshhold = 50f;

    public Vector2 SwipeDelta
    {
        get
        {
            return swipeDelta;
        }
    }

    public bool SwipeLeft
    {
        get
        {
            return swipeLeft;
        }
    }

    public bool SwipeRight
    {
        get
        {
            return swipeRight;
        }
    }

    public bool SwipeUp
    {
        get
        {
            return swipeUp;
        }
    }

    public bool SwipeDown
    {
        get
        {
            return swipeDown;
        }
    }

    public bool Tap
    {
        get
        {
            return tap;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {        
    }

    void Update()
    {
        tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

        // did we touch anything
        if (Input.touches.Length > 0)
        {
            Touch t = Input.touches[0];
            if (t.phase == TouchPhase.Began)
            {
                isDraging = true;
                startTouch = t.position;                
            }
            else if(t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
            {                
                // Ended counts as a tap only if no swipe has already reset the drag; Canceled
                // never does.
                if(t.phase == TouchPhase.Ended && isDraging)
                {
                    tap = true;
                }
                Reset();
            }
        }

        if(isDraging && Input.touches.Length > 0)
        {
            Touch t = Input.touches[0];
            swipeDelta = t.position - startTouch;            
        }

        // Example: a delta of (-80, 30) has length about 85, above 50, and |x| > |y| with x < 0,
        // so it is a left swipe. Equal |x| and |y| count as vertical.
        if (swipeDelta.magnitude > swapThreshhold)
        {
            // direction is left or right or up or down
            float x = swipeDelta.x;
            float y = swipeDelta.y;

            if(Mathf.Abs(x) > Mathf.Abs(y))
            {
                if(x < 0)
                {
                    swipeLeft = true;
                }
                else
                {
                    swipeRight = true;
                }
            }else
            {
                if (y < 0)
                {
                    swipeDown = true;
                }
                else
                {
                    swipeUp = true;
                }
            }
            // Resetting ends the drag, so one movement gives only one swipe and no tap on release.
            Reset();
        }
    }

    void Reset()
    {
        isDraging = false;
        startTouch = swipeDelta = Vector2.zero;
    }
}
