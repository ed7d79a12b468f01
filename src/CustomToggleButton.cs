/*
 * A clickable Image that flips a boolean on each pointer click and swaps between onSprite and
 * offSprite to match. After the sprite changes, it invokes clickEvent with itself as the argument.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CustomToggleButton : MonoBehaviour, IPointerClickHandler
{
    [System.Serializable]
    public class CustomToggleClickEvent : UnityEvent<CustomToggleButton> { }

    public Sprite onSprite;
    public Sprite offSprite;

    private Image toggleImage;
    private bool on;

    public CustomToggleClickEvent clickEvent;

    /// <summary>
    /// Setting On from code updates the sprite but, unlike a click, does not invoke clickEvent.
    /// </summary>
    public bool On
    {
        get { return on; }
        set
        {
            on = value;
            UpdateImage();
        }
    }

    private void Awake()
    {
        toggleImage = GetComponent<Image>();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        on = !on;
        UpdateImage();
        clickEvent.Invoke(this);
    }

    private void UpdateImage()
    {
        toggleImage.sprite = on == true ? onSprite : offSprite;
    }
}
