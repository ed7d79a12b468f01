/*
 * Spins an object about its up axis at currentSpeed degrees per second; Stop and Roll set that
 * speed.
 */
using UnityEngine;

public class Rotater : MonoBehaviour
{
    public float currentSpeed = 100;

    public void Stop()
    {
        currentSpeed = 0;
    }

    public void Roll(float speed)
    {
        currentSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * currentSpeed);
    }
}
