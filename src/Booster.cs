/*
 * Reacts to a collider tagged "CAP" entering its trigger by applying the boost, which in this base
 * form turns the parent Cube back into a normal cube; subclasses can override the virtual methods.
 * It also keeps at most one floating tutorial label above itself.
 */
using UnityEngine;

public partial class Booster : MonoBehaviour, IPooledObject
{
    public GameObject tutorialTextPrefab;
    private GameObject tutorialTextClone;
    public Vector3 tutorialTextOffset;

    public virtual void OnObjectSpawn()
    {
        // A pooled booster may still be attached to a cube from earlier use, so spawning detaches
        // it to world space.
        if (gameObject.transform.parent)
            gameObject.transform.SetParent(null);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("CAP"))
        {
            ApplyBooster(other.gameObject);
        }
    }

    public virtual void ApplyBooster(GameObject cap)
    {
        if(transform.parent != null)
        {
            Cube cube = transform.parent.GetComponent<Cube>();
            if(cube != null)
            {
                cube.BecomeNormalCube();
            }
        }
    }

    public void AddTutorialText(string message)
    {
        // Any earlier label is destroyed first, so only one clone exists at a time.
        RemoveTutorialText();
        Vector3 newSpawnPosition = transform.position;
        // The offset is added in world space and is not rotated with the booster; parenting
        // afterwards keeps the label moving with it.
        newSpawnPosition += tutorialTextOffset;
        tutorialTextClone = Instantiate(tutorialTextPrefab, newSpawnPosition, transform.rotation);
        PropTutorialTextUI tutorialTextUI = tutorialTextClone.GetComponent<PropTutorialTextUI>();
        tutorialTextUI.text.text = message;
        tutorialTextClone.transform.SetParent(this.transform);
    }

    public void RemoveTutorialText()
    {
        if(tutorialTextClone != null)
        {
            Destroy(tutorialTextClone);
            tutorialTextClone = null;
        }
    }
}
