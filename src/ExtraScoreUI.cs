using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled floating "+score" label that faces the camera, rises and then hides itself.
/// </summary>
public class ExtraScoreUI : MonoBehaviour, IPooledObject
{
    public Text scoreText;

    public bool billboard = true;
    public float moveYAmount = 3f;

	// Use this for initialization
	void Start ()
    {   
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (billboard)
        {
            // Aligns to the camera's rotation instead of looking at its position, so all labels
            // stay parallel to the screen.
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
                                     Camera.main.transform.rotation * Vector3.up);
        }
	}

    /// <summary>
    /// Implement IPooledObject's method
    /// </summary>
    public void OnObjectSpawn()
    {
        //Set parent as null, gameObject should not inherited from platform container
        if(gameObject.transform.parent)
        {
            // Detached so it does not move with the platform after spawning.
            gameObject.transform.parent = null;
        }

    }

    public void SetScore(float score)
    {
        // Example: a score of 5 shows "+5".
        scoreText.text = "+" + score.ToString();

        MoveUpAndFadeout();
    }

    /// <summary>
    /// When the tween finishes it calls OnCompleteAnimation, which deactivates the label and
    /// returns it to the pool.
    /// </summary>
    void MoveUpAndFadeout()
    {
        iTween.MoveBy(gameObject, iTween.Hash(
                            "y", moveYAmount,
                            "easeType", "easeOutSine",
                            "oncomplete", "OnCompleteAnimation",
                            "oncompletetarget", this.gameObject));
    }

    void OnCompleteAnimation()
    {
        gameObject.SetActive(false);
    }
}
