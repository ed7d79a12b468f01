/*
 * Spins an object about its up axis and eases its scale toward a random target. While enabled,
 * ChangeSpeed picks a new speed and target and reschedules itself every 2 to 5 seconds. OnDisable
 * cancels that chain.
 */
using UnityEngine;

public class RotateAndScale : MonoBehaviour
{

    public Vector3 targetScale = Vector3.one;

    private float speed;
    // Use this for initialization
    void Start()
    {
        
    }

    private void OnEnable()
    {
        ChangeSpeed();
    }

    private void OnDisable()
    {
        CancelInvoke("ChangeSpeed");
    }

    // Update is called once per frame
    void Update()
    {

        transform.Rotate(Vector3.up * Time.deltaTime * speed);
        // The scale easing uses the same random speed, so faster spins also reach the target scale
        // sooner.
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * speed);
    }

    void ChangeSpeed()
    {
        speed = Random.Range(75.0f, 110.0f);
        targetScale = new Vector3(Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f));
        float changingTime = Random.Range(2.0f, 5.0f);
        Invoke("ChangeSpeed", changingTime);
    }

}
