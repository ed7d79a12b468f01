/*
 * Builds and runs a platform of pooled "Cube" objects laid out in `row` lanes under one parent,
 * with each new row's cube types taken from PatternPooler. Start waits for ObjectPooler, measures
 * one pooled cube to get the sizes, then sets ready; InitIceCubePlatform resets, places the parent
 * and lays out `column` rows. cubesInLastColumn holds the newest cube in each lane, and each later
 * cube spawns at that cube's GetNextPosition. currentSpeed follows GameController's speed and is
 * tripled in invincible mode. The remaining methods position and rotate the parent for AR
 * placement, caching the values so they can be applied again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class CubeController : MonoBehaviour
{
    public GameObject endLineObjectPrefab;
    public GameObject checkPointPrefab;
    public GameObject rotatingIndicatorPrefab;

    // Defines the rows and columns which need to be created : 3 rows x 6 columns
    public int row = 3;
    public int column = 6;
    /// <summary>
    /// Whatever y the caller passes, InitIceCubePlatform and UpdatePosition replace the parent's y
    /// with this.
    /// </summary>
    public float spawnheight = 14f;
    public bool spawnOnCenter = false;

    /// <summary>
    /// Set true only at the end of Start, after the cube sizes used by layout are known.
    /// </summary>
    [HideInInspector] public bool ready = false;
    [HideInInspector] public float currentSpeed;
    [HideInInspector] public float currentAllowedTimeStayOnCrackedCube;
    /// <summary>
    /// Counts one per lane in every CreateNewRow call and is zeroed by Reset; with 3 × 6,
    /// maxCubeCount is 18, which is the count right after InitIceCubePlatform.
    /// </summary>
    [HideInInspector] public int cubeCount = 0;
    [HideInInspector] public int maxCubeCount = 0;

    private GameObject parentIceCubes;

    /// <summary>
    /// Index is the lane; null means the next cube in that lane is placed from the platform origin.
    /// </summary>
    private GameObject[] cubesInLastColumn;

    // Measurements of a cube
    private float cubeWidth;
    private float cubeLength;
    private float cubeHeight;
    private float cubePlatformWidth;
    private float cubePlatformLength;

    private GameObject endLineObject;
    private GameObject rotatingIndicator;
    /// <summary>
    /// Inactive empty markers at each lane's first cube; FillBlankSpace centres its box on index 1.
    /// </summary>
    private GameObject[] cokeCapMoveTargetObjects;
    private GameObject checkPointObject;

    private float currentRotY;
    private float currentPlatformHeight;
    private bool invincibleModeOn = false;
    private bool isPositionCube;
    private Vector3 currentPosition;

    public static CubeController Instance;

    void Awake ()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        ready = false;

        if (row == 0 || column == 0)
        {
            Debug.LogWarning("row or column cannot be null");
            yield return null;
        }

        // Cubes cannot be spawned until the pool reports it is ready.
        while (!ObjectPooler.Instance.ready)
        {
            yield return null;
        }

        cubesInLastColumn = new GameObject[row];

        // This cube is spawned only to read its size, then deactivated.
        Cube baseCube = ObjectPooler.Instance.SpawnFromPool("Cube", Vector3.zero, Quaternion.identity).GetComponent<Cube>();

        if (baseCube == null)
        {
            Debug.LogWarning("baseCube doesn't excist!");
            yield return null;
        }

        cubeWidth = baseCube.size.x;
        cubeLength = baseCube.size.z;
        cubeHeight = baseCube.size.y;
        baseCube.gameObject.SetActive(false);

        // Width runs across lanes and length along rows; 3 lanes of width 1 give 3.
        cubePlatformWidth = cubeWidth * row;
        cubePlatformLength = cubeLength * column;
        currentSpeed = 0;

        cokeCapMoveTargetObjects = new GameObject[3];

        checkPointObject = Instantiate(checkPointPrefab);
        checkPointObject.SetActive(false);

        maxCubeCount = row * column;
        ready = true;
    }

    void OnDisable()
    {
        if(parentIceCubes != null)
        {
            Destroy(parentIceCubes);
            parentIceCubes = null;
        }
    }

    void Update ()
    {
    }

    public void Reset()
    {
        End();

        if (rotatingIndicator != null )
        {
            Destroy(rotatingIndicator);
            rotatingIndicator = null;
        }

        if (endLineObject != null)
        {
            Destroy(endLineObject);
        }

        // Every object tagged CUBE is unparented and deactivated, so no cube is left under the
        // reused parent.
        GameObject[] cubeObjects = GameObject.FindGameObjectsWithTag("CUBE");
        for (int i = 0; i < cubeObjects.Length; i++)
        {
            GameObject cube = cubeObjects[i];
            cube.transform.SetParent(null);
            cube.SetActive(false);
        }

        for (int i = 0; i < row; i++)
        {
            cubesInLastColumn[i] = null;
            Destroy(cokeCapMoveTargetObjects[i]);
        }
        cubeCount = 0;

        PatternPooler.Instance.Reset();

        // Reloads the cracked-cube time limit from the game settings.
        currentAllowedTimeStayOnCrackedCube = GameController.Instance.gameSetting.allowedTimeStayOnCrackedCube;
    }

    public GameObject InitIceCubePlatform(Vector3 spawnPosition, bool isPositionCube = false)
    {
        Reset();

        this.isPositionCube = isPositionCube;

        // The indicator uses the caller's y, before that y is replaced by spawnheight.
        if (this.isPositionCube)
        {
            rotatingIndicator = Instantiate(rotatingIndicatorPrefab);
            rotatingIndicator.transform.position = spawnPosition;
        }

        spawnPosition.y = spawnheight;

        if (parentIceCubes == null)
        {
            parentIceCubes = new GameObject("IceCubePlatform");
        }

        parentIceCubes.transform.position = spawnPosition;


        // Clears any rotation or scale left from an earlier placement.
        parentIceCubes.transform.rotation = Quaternion.identity;
        parentIceCubes.transform.localScale = Vector3.one;

        endLineObject = Instantiate(endLineObjectPrefab);
        // The offset is (-cubeWidth / 2, cubeHeight, -2 × cubeLength), so 1 × 1 × 1 cubes give
        // (-0.5, 1, -2) from the parent.
        endLineObject.transform.position = parentIceCubes.transform.position + new Vector3(-cubeWidth + cubeWidth / 2, cubeHeight, (-cubeLength) * 2);
        endLineObject.transform.SetParent(parentIceCubes.transform);

        if (rotatingIndicator != null)
        {
            rotatingIndicator.transform.SetParent(parentIceCubes.transform);
        }

        for (int i = 0; i < column; i++)
        {
            CreateNewRow(false);
        }

        return parentIceCubes;
    }

    public void UpdatePosition(Vector3 newPos)
    {
        newPos.y = spawnheight;

        currentPosition = newPos;

        if (parentIceCubes != null)
        {
            parentIceCubes.transform.position = newPos;
        }
    }

    public void Play()
    {
        currentSpeed = GameController.Instance.currentGameSpeed;
    }

    public void End()
    {
        currentSpeed = 0f;
    }

    public void UpdateSpeed()
    {
        // Invincible speed is 3 × the start speed here, while InvincibleMode triples the current
        // speed.
        currentSpeed = invincibleModeOn ? GameController.Instance.gameSetting.startGameSpeed * 3 : GameController.Instance.currentGameSpeed;
    }

    private IEnumerator KeepCreatingNewRow(float delay)
    {
        while (currentSpeed > 0)
        {
            yield return new WaitForSeconds(delay);
            CreateNewRow(false);
        }
    }

    public void CreateNewRow(bool isCheckpoint)
    {
        // The pattern is indexed by lane, so it needs at least `row` entries.
        IceCubeType[] arr = PatternPooler.Instance.GetNextRowPattern(isPositionCube);

        bool createFlag = false;

        for (int j = 0; j < row; j++)
        {
            IceCubeType iceCubeType = arr[j];

            // 열의 맨 처음 만들 때
            if (cubesInLastColumn[j] == null)
            {
                // Centres each lane: with 3 lanes of width 1, x = -1.5 + j + 0.5 gives -1, 0 and
                // 1.
                float xPosition = -(cubePlatformWidth / 2) + j * cubeWidth + cubeWidth / 2;
                float yPosition = cubeHeight;
                float zPosition = spawnOnCenter ? -cubePlatformLength / 2 : -cubeLength;

                GameObject tempGameObject = ObjectPooler.Instance.SpawnFromPool("Cube", parentIceCubes.transform.position + new Vector3(xPosition, yPosition, zPosition), Quaternion.identity);
                cubesInLastColumn[j] = tempGameObject;

                tempGameObject.transform.SetParent(parentIceCubes.transform);

                cokeCapMoveTargetObjects[j] = new GameObject("cokeCapMoveTargetObject" + j);
                cokeCapMoveTargetObjects[j].transform.position = tempGameObject.transform.position;
                cokeCapMoveTargetObjects[j].transform.SetParent(parentIceCubes.transform);
                cokeCapMoveTargetObjects[j].SetActive(false);
            }
            else
            {
                Cube cube = cubesInLastColumn[j].GetComponent<Cube>();
                Vector3 lastPosition = cubesInLastColumn[j].transform.position;
                // Placed at the previous cube's next position, with that cube's rotation.
                GameObject tempGameObject = ObjectPooler.Instance.SpawnFromPool("Cube", cube.GetNextPosition(), cubesInLastColumn[j].transform.rotation);
                cubesInLastColumn[j] = tempGameObject;
                tempGameObject.transform.SetParent(parentIceCubes.transform);
            }

            Cube currentCube = cubesInLastColumn[j].GetComponent<Cube>();

            if (currentCube != null)
            {
                // Exactly one cube per row gets canSendCreateEvent: the first lane whose type is
                // not NONE, or the last lane if every type is NONE.
                if (!createFlag && (iceCubeType != IceCubeType.NONE))
                {
                    currentCube.canSendCreateEvent = true;
                    createFlag = true;
                }
                else
                {
                    currentCube.canSendCreateEvent = false;
                }

                if (!createFlag && j == row - 1)
                {
                    currentCube.canSendCreateEvent = true;
                    createFlag = true;
                }

                // Lane 1 carries the single shared checkpoint object, which is moved and
                // reparented to that cube.
                if (j == 1 && isCheckpoint)
                {
                    checkPointObject.SetActive(true);
                    checkPointObject.transform.position = currentCube.transform.position;
                    checkPointObject.transform.rotation = currentCube.transform.rotation;
                    checkPointObject.transform.SetParent(currentCube.transform);

                    CheckPoint checkPoint = checkPointObject.GetComponent<CheckPoint>();

                    // The tutorial text appears once; the flag is cleared in memory and in
                    // persisted data.
                    if (GameController.Instance.displayCheckPointTutorial)
                    {
                        GameController.Instance.displayCheckPointTutorial = false;
                        DataPersistenceController.Instance.DisplayCheckPointTutorial = false;

                        if (checkPoint != null)
                        {
                            checkPoint.AddTutorialText("Gain bonus lives");
                        }
                    }
                    else
                    {
                        if (checkPoint != null)
                        {
                            checkPoint.RemoveTutorialText();
                        }
                    }
                }

                // Init runs after the flags are set, so it sees them.
                currentCube.Init(iceCubeType, PatternPooler.Instance.GetCurrentSpawnItemChance(), isCheckpoint);
            }

            cubeCount++;
        }
    }

    public GameObject[] GetCokeCapMoveTargetObjects()
    {
        return cokeCapMoveTargetObjects;
    }

    public GameObject GetParentObject()
    {
        return this.parentIceCubes;
    }

    public void FillBlankSpace(int numRow, bool removeBooster)
    {
		// The box's half size is numRow × (3 widths, 1 height, 1 length); with unit cubes and
		// numRow 1 it reaches 3 either side of the middle-lane marker, and every CUBE collider
		// inside gets Fill(removeBooster).
		Vector3 halfExtends = numRow * new Vector3(cubeWidth * 3, cubeHeight, cubeLength);
        Collider[] colliders = Physics.OverlapBox(cokeCapMoveTargetObjects[1].transform.position, halfExtends, cokeCapMoveTargetObjects[1].transform.rotation);

        foreach (var c in colliders)
        {
            if (c.CompareTag("CUBE"))
            {
                c.SendMessage("Fill", removeBooster);
            }
        }
    }

    public void FaceToCamera()
    {
        if (parentIceCubes == null)
        {
            return;
        }


        Vector3 cameraPosition = Camera.main.transform.position;
        // y is zeroed below, so the rotation is yaw only and points the platform's forward away
        // from the camera; that yaw is cached for ApplyCachedRotate.
        Vector3 lookPos = parentIceCubes.transform.position - cameraPosition;

        lookPos.y = 0;

        parentIceCubes.transform.rotation = Quaternion.LookRotation(lookPos, Vector3.up);

        currentRotY = parentIceCubes.transform.rotation.eulerAngles.y;
    }

    public void SetPlatformHeight(float height)
    {
        Vector3 pos = parentIceCubes.transform.position;
        pos.y = height;
        parentIceCubes.transform.position = pos;
        // Cached so ApplyCachedHeight can restore it later.
        currentPlatformHeight = height;
    }

    public void ApplyCachedRotate()
    {
        parentIceCubes.transform.rotation = Quaternion.AngleAxis(currentRotY, Vector3.up);
    }

    public void ApplyCachedHeight()
    {
        Vector3 pos = parentIceCubes.transform.position;
        pos.y = currentPlatformHeight;
        parentIceCubes.transform.position = pos;
    }

    public void ApplyCachedPosition()
    {
        parentIceCubes.transform.position = currentPosition;
    }

    public void InvincibleMode(bool on)
    {
        invincibleModeOn = on;
        if (invincibleModeOn)
        {
            // Turning invincibility on triples the current speed; turning it off returns to
            // GameController's speed.
            currentSpeed = currentSpeed * 3;
        }
        else
        {
            currentSpeed = GameController.Instance.currentGameSpeed;
        }
    }


    public void DonePositionCube()
    {
        // Rows created from now on are no longer in positioning mode; the indicator and every
        // object tagged ARHelper are destroyed.
        isPositionCube = false;

        if(rotatingIndicator != null)
        {
            Destroy(rotatingIndicator);
            rotatingIndicator = null;
        }

        //Helper objects
        GameObject[] helpers = GameObject.FindGameObjectsWithTag("ARHelper");

        foreach (GameObject helper in helpers)
        {
            Destroy(helper);
        }
    }

    public Vector3 GetCubeSize()
    {
        // Returned as (width, height, length), matching the cube's x, y and z sizes.
        return new Vector3(cubeWidth, cubeHeight, cubeLength);
    }
}
