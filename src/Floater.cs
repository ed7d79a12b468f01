/*
 * Bobs an object up and down on a sine wave around its starting local position. With random set,
 * Start first draws its motion settings from fixed ranges.
 */
using UnityEngine;

public class Floater : MonoBehaviour
{
    public bool random = true;

    public float degreesPerSecond = 15.0f;
    public float amplitude = 0.5f;
    public float frequency = 1f;

    // Position Storage Variables
    Vector3 posOffset = new Vector3();
    Vector3 tempPos = new Vector3();
    // Use this for initialization
    void Start()
    {
        if (random == true)
        {
            degreesPerSecond = Random.Range(3.0f, 15.0f);
            amplitude = Random.Range(0.2f, 0.5f);
            frequency = Random.Range(0.2f, 0.5f);
        }

        posOffset = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        tempPos = posOffset;

        // The offset is amplitude·sin(π·frequency·t), so frequency 0.5 gives one full cycle every
        // 4 seconds.
        tempPos.y += Mathf.Sin(Time.fixedTime * Mathf.PI * frequency) * amplitude;

        transform.localPosition = tempPos;
    }
}
