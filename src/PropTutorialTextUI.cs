using UnityEngine;
using UnityEngine.UI;


public class PropTutorialTextUI : MonoBehaviour
{
    public Text text;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
                         Camera.main.transform.rotation * Vector3.up);
	}
}
