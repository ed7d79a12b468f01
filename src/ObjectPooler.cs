/*
 * Pre-instantiates a fixed number of inactive copies of each configured prefab in Start, keyed by
 * tag, and hands them out on request. Spawning takes the head of the queue, activates and places
 * it, calls OnObjectSpawn if it has an IPooledObject, and puts it straight back at the tail, so
 * objects are recycled in turn rather than returned by callers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler Instance;
    [HideInInspector]
    public bool ready;

    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ready = false;
        poolDictionary = new Dictionary<string, Queue<GameObject>>();

        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }

            // Dictionary.Add throws if two pools share the same tag.
            poolDictionary.Add(pool.tag, objectPool);
        }
        ready = true;
    }

    public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.LogWarning("Pool with tag " + tag + " doesn't excist!");
            return null;
        }

        // A pool with size 0 has an empty queue, and Dequeue then throws.
        GameObject objectToSpawn = poolDictionary[tag].Dequeue();
        objectToSpawn.SetActive(true);
        objectToSpawn.transform.position = position;
        objectToSpawn.transform.rotation = rotation;

        IPooledObject pooledObj = objectToSpawn.GetComponent<IPooledObject>();

        if (pooledObj != null)
        {
            pooledObj.OnObjectSpawn();
        }

        // Requesting more than size objects reuses the oldest one even if it is still in play: a
        // pool of 3 yields A, B, C, then A again.
        poolDictionary[tag].Enqueue(objectToSpawn);
        return objectToSpawn;
    }
}
