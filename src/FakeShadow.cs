using UnityEngine;

/// <summary>
/// Tints this object's own renderer once at start so it reads as a flat shadow; objects without a
/// Renderer are left untouched.
/// </summary>
public class FakeShadow : MonoBehaviour
{
    public Color shadowColor;
    private Renderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    // Use this for initialization
    void Start ()
    {

		if(_renderer != null)
        {
            // Reading .material gives this renderer its own material instance, so other objects
            // sharing the asset keep their colour.
            _renderer.material.color = shadowColor;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
