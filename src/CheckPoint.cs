/*
 * A checkpoint gate that fires its pass animation and tells the game controller when the cap's
 * trigger collider enters it. While enabled, both cloth banners run with one shared random wind
 * acceleration, and disabling switches them off. It can also hold a tutorial text instance,
 * parented to it, that RemoveTutorialText destroys.
 */
using UnityEngine;

public partial class CheckPoint : MonoBehaviour {

    public GameObject tutorialTextPrefab;
    public Animator _animator;
    public Cloth leftCloth;
    public Cloth rightCloth;
    public Vector3 tutorialTextOffset;

    /// <summary>
    /// The clone RemoveTutorialText destroys; null when none is shown.
    /// </summary>
    GameObject tutorialTextClone;


    void OnEnable() {
        if(leftCloth != null && rightCloth != null) {
            leftCloth.enabled = true;
            rightCloth.enabled = true;
            // One random vector is shared so both banners move alike: x from 10 to 20, no y, z
            // from 30 to 50.
            Vector3 acc = new Vector3(Random.Range(10f, 20f), 0, Random.Range(30f, 50f));
            rightCloth.externalAcceleration = acc;

            leftCloth .externalAcceleration = acc;
        }
    }

    void OnDisable() {
        if (leftCloth != null && rightCloth != null) {
            leftCloth.enabled = false;
            rightCloth.enabled = false;
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("CAP")) {
            _animator.SetTrigger("pass");
            GameController.Instance.ReachCheckPoint();
        }
    }

    public void AddTutorialText(string message) {
        Vector3 textPosition = transform.position;
        textPosition += tutorialTextOffset;
        tutorialTextClone = Object.Instantiate(tutorialTextPrefab, textPosition, transform.rotation);
        PropTutorialTextUI info = tutorialTextClone.GetComponent<PropTutorialTextUI>();
        info.text.text = message;
        // Parenting after instantiation keeps the offset world position while making the text move
        // with the checkpoint.
        tutorialTextClone.transform.SetParent(transform);
    }

    public void RemoveTutorialText() {
        if (tutorialTextClone != null) {
            Destroy(tutorialTextClone);
            tutorialTextClone = null;
        }
    }
}
