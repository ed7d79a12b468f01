/*
 * Holds references to a tutorial description text and a finger icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    public Text description;
    public Image fingerIcon;
}
