/*
 * A pooled ice tile that scrolls toward the cap at the cube controller's speed minus the cap's
 * slowdown, and sinks at double that speed once melting. Init settles its type and whether a
 * booster may appear, then SetTypeAndBooster shows the matching model through Show and spawns a
 * pooled bubble or orange as a child. Its trigger handles the cap: blank tiles kill at once, while
 * cracked tiles break visibly, time the stay and kill once the allowed time passes. Melt is called
 * from the end-of-line trigger, and Fill turns blank or cracked tiles into normal ice.
 */
using UnityEngine;

public partial class Cube : MonoBehaviour, IPooledObject {

    /// <summary>
    /// Alternative models; Show enables one of them at random for the ice types.
    /// </summary>
    public GameObject[] cubeObjects;
    public GameObject crackedCubeObject;
    public GameObject fakeShadow;
    public ParticleSystem fillParticle;
    public GameObject crackedIceCubeParticle;
    public GameObject tutorialTextPrefab;
    public Animator _animator;
    /// <summary>
    /// Only z is used here, to place the next-position marker one tile ahead.
    /// </summary>
    public Vector3 size;
    public Vector3 tutorialTextOffset;

    /// <summary>
    /// Read by the end-of-line trigger: only cubes with this set cause new rows and the row score.
    /// </summary>
    [HideInInspector]
    public bool canSendCreateEvent;

    [HideInInspector]
    public IceCubeType type;

    /// <summary>
    /// Probability from 0 to 1 that a booster type actually gets its booster.
    /// </summary>
    [HideInInspector]
    public float spawnItemChance;

    Renderer[] cubeRenderers;
    Renderer crackedCubeRenderer;
    Renderer fakeShadowRenderer;

    Collider _collider;

    GameObject nextGameObject;
    float startTimeOnCrackedCube;
    /// <summary>
    /// Set by Melt to switch Update from scrolling to sinking; cleared by Reset.
    /// </summary>
    bool startMelt;
    /// <summary>
    /// Cached so Reset can recognise the fill particle child by name.
    /// </summary>
    string fillParticleName;
    GameObject tutorialTextClone;

    /// <summary>
    /// Checkpoint tiles are forced to plain ice with no items and are left alone by Fill.
    /// </summary>
    bool isCheckPont;

    public Cube() {
        size = new Vector3(1f, 0.5f, 1f);
        spawnItemChance = 0.5f;
    }

    /// <summary>
    /// Caches the renderers and collider and builds the next-position marker; with no models
    /// assigned it logs an error and returns before any of that.
    /// </summary>
    public virtual void Awake() {

        //Get cube renderers
        if (cubeObjects.Length == 0) {
            Debug.LogError("There are no Cube Objects");
            return;
        }

        cubeRenderers = new Renderer[cubeObjects.Length];
        for (int i = 0; i < cubeObjects.Length; i++) {
            cubeRenderers[i] = cubeObjects[i].GetComponent<Renderer>();
        }

        //Get cracked cube renderer
        crackedCubeRenderer = crackedCubeObject.GetComponent<Renderer>();

        //Get fake shadow renderer;
        fakeShadowRenderer = fakeShadow.GetComponent<Renderer>();


        _collider = GetComponent<Collider>();




        //Create next game object empty which is used in cube controller to get the next spawning position
        nextGameObject = new GameObject("NextGameObject");
        Vector3 nextPosition = transform.position;
        // E.g. a cube at z 10 with size z 1 puts the marker at z 11.
        nextPosition.z += this.size.z;
        nextGameObject.transform.position = nextPosition;
        nextGameObject.transform.SetParent(transform);

        fillParticleName = fillParticle.gameObject.name;
        // Stopped so the fill effect only plays when Fill restores a tile.
        fillParticle.Stop();

    }

    public virtual void Start() {
        // As a trigger the cube reports the cap through OnTriggerEnter and OnTriggerStay rather
        // than colliding with it.
        _collider.isTrigger = true;
    }

    public virtual void Update() {

        //Move cube backward (Cube move toward the cap)
        if (_animator.isActiveAndEnabled) {
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if( stateInfo.IsName("cube_spawn") || stateInfo.IsName("cube_melt")) {
                // Spawn and melt animations play three times as fast while the cap is invincible.
                if (CokeCapController.Instance.IsInvincible()) {
                    _animator.speed = 3f;
                }
                else {
                    _animator.speed = 1f;
                }
            }
        }


        // E.g. a controller speed of 30 with a slowdown of 10 moves the cube at 20 units per
        // second.
        float speed = CubeController.Instance.currentSpeed - CokeCapController.Instance.GetDecelerationSpeed();
        if (startMelt) {
            // Translate works in local space, so with the usual unrotated cube this sinks straight
            // down at twice the scroll speed.
            transform.Translate(-Vector3.up * speed * 2 * Time.deltaTime);
        }
        else {
            transform.Translate(-Vector3.forward * speed * Time.deltaTime);
        }
    }

    public void Init(IceCubeType type, float spawnChance, bool isCheckPoint) {
        this.type = type;
        this.spawnItemChance = spawnChance;
        this.isCheckPont = isCheckPoint;

        bool canSpawnItems = false;

        // Checkpoint rows override the requested type and chance.
        if(isCheckPont) {
            this.type = IceCubeType.NORMAL;
            this.spawnItemChance = 0;
        }

        //Get the probability for spawn the item
        if(Mathf.Approximately(this.spawnItemChance, 1f)) {
            canSpawnItems = true;
        }
        else if(Mathf.Approximately(this.spawnItemChance, 0f)) {
            canSpawnItems = false;
        }
        else {
            // Chances of exactly 1 or 0 skip the roll; otherwise Random.value in 0 to 1 is
            // compared, so 0.5 succeeds about half the time.
            float rVal = Random.value;
            if(rVal <= this.spawnItemChance) {
                canSpawnItems = true;
            }
            else {
                canSpawnItems = false;
            }
        }

        //If cant spawn item, make this normal cube
        if(this.type == IceCubeType.BOOSTER_BUBBLE || this.type == IceCubeType.BOOSTER_ORANGE) {
            // A booster type whose roll failed becomes plain ice, so it looks and acts like a
            // normal tile.
            if(!canSpawnItems) {
                this.type = IceCubeType.NORMAL;
            }
        }


        // Random rotation and the spawn animation are used only here, on first setup, and not on
        // Fill.
        SetTypeAndBooster(this.type, canSpawnItems, true, true);
    }

    public void OnObjectSpawn() {
        // Detached from any previous parent so it scrolls on its own before Reset clears it.
        if (gameObject.transform.parent) {
            gameObject.transform.SetParent(null);
        }
        Reset();
    }

    public void Show(IceCubeType type, bool randomRotate, bool spawnAnimation) {
        gameObject.SetActive(true);
        // Every model is hidden first so only the one picked for the type shows; NONE matches no
        // case and leaves the tile blank.
        foreach (Renderer rd in cubeRenderers) {
            rd.enabled = false;
        }

        crackedCubeRenderer.enabled = false;
        fakeShadowRenderer.enabled = false;

        switch (type) {
            case IceCubeType.NORMAL:
            case IceCubeType.BOOSTER_BUBBLE:
            case IceCubeType.BOOSTER_ORANGE:
                fakeShadowRenderer.enabled = true;
                //Random select one
                if (cubeObjects.Length > 1) {
                    //select one to show up
                    int rVal = Random.Range(0, cubeObjects.Length);
                    // The integer Random.Range excludes its max, so each model index is equally
                    // likely.
                    cubeRenderers[rVal].enabled = true;
                    if (randomRotate) {
                        RandomRotate(cubeRenderers[rVal].transform);
                    }
                }
                else {
                    cubeRenderers[0].enabled = true;
                    //Random rotate
                    if (randomRotate) {
                        RandomRotate(cubeRenderers[0].transform);
                    }
                }


                if (spawnAnimation) {
                    _animator.SetTrigger("spawn");
                }

                break;

            case IceCubeType.CRACK:
                fakeShadowRenderer.enabled = true;
                crackedCubeRenderer.enabled = true;

                if (randomRotate) {
                    RandomRotate(crackedCubeRenderer.transform);
                }

                if (spawnAnimation) {
                    _animator.SetTrigger("spawn");
                }
                
                // Cleared in memory and persisted, so this tip shows on the first cracked cube
                // only.
                if(GameController.Instance.displayCrackTutorial) {
                    GameController.Instance.displayCrackTutorial = false;
                    DataPersistenceController.Instance.DisplayCrackTutorial = false;
                    AddTutorialText("Avoid the obstacles");
                }
                else {
                    RemoveTutorialText();
                }

                break;
        }

      
    }

    public void Melt() {

        // Lowering the count lets the end-of-line trigger add an extra row when below the maximum.
        CubeController.Instance.cubeCount--;
        // While the cap is invincible the cube disappears at once instead of playing the 0.5 s
        // melt.
        if (CokeCapController.Instance.IsInvincible()) {
            gameObject.SetActive(false);

        }
        else {
            _animator.SetTrigger("melt");
            startMelt = true;
            //Wait for the melting animation before deactivating the cube
            Invoke("OnMeltCompleted", 0.5f);
        }
    }

    public void Fill(bool removeBooter) {

        if (isCheckPont) {
            return;
        }

        // Reset detaches and hides child boosters and particles before the tile is restored.
        if(removeBooter) {
            Reset();
        }

        // Blank or cracked tiles become normal with the fill effect, other types keep theirs, and
        // because canSpawnItem is passed as false no booster is spawned.
        if (type == IceCubeType.NONE || type == IceCubeType.CRACK) {

            fillParticle.gameObject.SetActive(true);
            fillParticle.Play();

            type = IceCubeType.NORMAL;
        }

        //Make the cube become ice try to spawn the booster through probability
        SetTypeAndBooster(type, false, false, false);
    }

    public Vector3 GetNextPosition() {
        return nextGameObject.transform.position;
    }


    public void BecomeNormalCube() {
        type = IceCubeType.NORMAL;
    }

    private void Reset() {
        //Detach and hide all children except the NextGameObject, fill particle, model and fake shadow
        for (int i = transform.childCount - 1; i >= 0; i--) {
            // Iterates backward because SetParent(null) removes the child from the list being
            // indexed.
            Transform childTransform = transform.GetChild(i);
            if(childTransform != null) {
                if(childTransform.name != "NextGameObject" 
                    && childTransform.name != fillParticleName
                    && childTransform.name != "Model"
                    && childTransform.name != fakeShadow.name) {

                    // Pooled boosters, crack particles and tutorial texts leave the cube here,
                    // while its own marker, particle, model and shadow stay.
                    childTransform.SetParent(null);
                    childTransform.gameObject.SetActive(false);
                }
            }
        }

        fillParticle.Stop();
        startMelt = false;
        // Cleared so a recycled cube is not treated as a checkpoint until Init sets the flag
        // again.
        isCheckPont = false;

        // Cancels a pending melt completion so a cube reused within 0.5 s is not hidden by it.
        CancelInvoke("OnMeltCompleted");

        //Show nothing
        Show(IceCubeType.NONE, false, false);
    }

    private void SetTypeAndBooster(IceCubeType _type, bool canSpawnItem, bool randomRotate, bool spawnAnimation) {

        //Show corresponding cube
        Show(_type, randomRotate, spawnAnimation);

        switch (_type) {
            case IceCubeType.NONE:
                break;

            case IceCubeType.NORMAL:
                break;

            case IceCubeType.CRACK:
                break;

            case IceCubeType.BOOSTER_BUBBLE:
                if (canSpawnItem) {

                    //SPawn Bubble

                    GameObject bubblePooled = ObjectPooler.Instance.SpawnFromPool("Bubble", transform.position, transform.rotation);
                    if (randomRotate) {
                        RandomRotate(bubblePooled.transform);
                    }
                    // Parented so the bubble scrolls with the cube; Reset detaches it when the
                    // cube is recycled.
                    bubblePooled.transform.SetParent(transform);
                    Booster bubble = bubblePooled.GetComponent<Booster>();


                    // Shown once: the flag is cleared in memory and persisted on first use.
                    if (GameController.Instance.displayBubbleTutorial) {
                        GameController.Instance.displayBubbleTutorial = false;
                        DataPersistenceController.Instance.DisplayBubbleTutorial = false;
                        if (bubble != null) {
                            bubble.AddTutorialText("Pick up points");
                        }
                    }
                    else {
                        if (bubble != null) {
                            bubble.RemoveTutorialText();
                        }
                    }
                }

                break;

            case IceCubeType.BOOSTER_ORANGE:
                //Spawn Orange 
                if (canSpawnItem && GameController.Instance.CanSpawnOrangeBooster()) {
                    // The orange needs both the roll and the game controller's permission, and
                    // SetSpawnOrangeTime restarts that timing.
                    GameController.Instance.SetSpawnOrangeTime();
                    GameObject cherryPooled = ObjectPooler.Instance.SpawnFromPool("Orange", transform.position, transform.rotation);
                    cherryPooled.transform.SetParent(transform);

                    Booster orange = cherryPooled.GetComponent<Booster>();

                    if (GameController.Instance.displayCherryTutorial) {
                        GameController.Instance.displayCherryTutorial = false;
                        DataPersistenceController.Instance.DisplayCherryTutorial = false;
                        if (orange != null) {
                            orange.AddTutorialText("Roll with invincibility");
                        }
                    }
                    else {
                        if (orange != null) {
                            orange.RemoveTutorialText();
                        }
                    }

                }
                break;
        }

        
    }



    void OnTriggerStay(Collider other) {

        if(type == IceCubeType.CRACK) {
            // Death comes once the allowed stay has passed since entry, e.g. entering at 10 s with
            // 0.5 s allowed kills at the first check at or after 10.5 s; repeats are ignored by
            // the dead cap.
            if(other.CompareTag("CAP") 
                && (Time.time - startTimeOnCrackedCube) >= CubeController.Instance.currentAllowedTimeStayOnCrackedCube) {
                other.SendMessage("StepOnBlankSpace");
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // Stepping onto a blank tile kills at once through the cap's StepOnBlankSpace.
        if (type == IceCubeType.NONE) {
            if (other.CompareTag("CAP")) {
                other.SendMessage("StepOnBlankSpace");
            }
        }
        else if (type == IceCubeType.CRACK) {
            if (other.CompareTag("CAP")) {
                CokeCap cokeCap = other.GetComponent<CokeCap>();
                if(cokeCap != null) {
                    // Starts the play state's timer for the close-call message.
                    cokeCap.enterCrackedIceTime = Time.time;
                }

                startTimeOnCrackedCube = Time.time;
                other.SendMessage("StepOnCrackedCube");

                //Play cracked ice cube sound
                SoundController.Instance.PlaySound("IceCubeBreakingSFX");


                // Only the visuals go blank; type stays CRACK, so OnTriggerStay keeps timing the
                // stay.
                Show(IceCubeType.NONE, false, false);

                GameObject crackParticle = GameObject.Instantiate(crackedIceCubeParticle, transform.position, transform.rotation);
                // Parented so it scrolls with the tile; Reset detaches and hides it on reuse.
                crackParticle.transform.SetParent(transform);
            }
        }

    }



    private void RandomRotate(Transform trans) {
        //Random rotate

        int rVal = Random.Range(0, 4);

        // Random.Range(0, 4) yields 0 to 3, giving 0, 90, 180 or 270 degrees about y.
        float degree = 90f * rVal;
        trans.localRotation = Quaternion.Euler(0, degree, 0);
    }

    public void AddTutorialText(string message) {

        // Any earlier text is removed first, so a cube holds at most one.
        RemoveTutorialText();
        Vector3 textPosition = transform.position;
        textPosition += tutorialTextOffset;
        tutorialTextClone = Object.Instantiate(tutorialTextPrefab, textPosition, transform.rotation);
        PropTutorialTextUI info = tutorialTextClone.GetComponent<PropTutorialTextUI>();
        info.text.text = message;
        tutorialTextClone.transform.SetParent(transform);
    }

    public void RemoveTutorialText() {
        if (tutorialTextClone != null) {
            Destroy(tutorialTextClone);
            tutorialTextClone = null;
        }
    }

    /// <summary>
    /// Invoked by name 0.5 s after Melt unless Reset cancels it.
    /// </summary>
    void OnMeltCompleted() {
        gameObject.SetActive(false);
    }

}
