/*
 * Spawns prefabs picked at random on a repeating timer, at x = 10 and at this object's own y and
 * z. StartGenerator schedules CreateObject with InvokeRepeating, and CancelGenerator stops it,
 * optionally destroying tagged objects across the whole scene. Start must have run first so
 * transformParent is set.
 */
using UnityEngine;

public class ObjectsGenerator : MonoBehaviour
{
    public GameObject []objectsPrefab;
    int randomSpawnPosition;
    public bool spriteChange = false;
    private Transform transformParent;
    private ObjectsGenerator ob;

    void Start()
    {
        // GetComponentInParent checks this GameObject first, so this returns its own Transform.
        transformParent = GetComponentInParent<Transform>();
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    GameObject getObject(int index = 0)
    {

        GameObject prefab = objectsPrefab[index];

        // Writes the flag onto the prefab itself, so clones made from it carry the value.
        prefab.GetComponent<ObjectsController>().spriteChange = spriteChange;

        return prefab;

    }
    Vector3 getSpawnPosition(float y, float z)
    {
        return new Vector3(10, y, z);


    }

    void CreateObject()
    {
        // The integer Range excludes its max, so with 4 prefabs the index is 0 to 3.
        int randomIndex = Random.Range(0, objectsPrefab.Length);
        GameObject tempObject = getObject(randomIndex);
        Vector3 position = getSpawnPosition(transformParent.position.y, transformParent.position.z);

        // On Easy the last prefab is swapped for prefab 0, e.g. index 3 of 4 becomes 0. A
        // GameController-tagged object must exist here.
        if(randomIndex == (objectsPrefab.Length -1) && GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().gameDifficulty == GameDifficulty.Easy)
        {
            tempObject = getObject(0);
        }

        if(tempObject.tag == "Health" || tempObject.tag == "DoubleSword")
        {
            if(GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().gameDifficulty == GameDifficulty.Medium)
            {
                // The loaded prefab skips getObject, so its spriteChange is not set here.
                tempObject = Resources.Load<GameObject>("long-sword");
            }
        }

        Instantiate(
            tempObject,
            position,
            Quaternion.identity
            );
    }

    public void StartGenerator()
    {
        var delayCreateTime = 0f;
        var repeatRateOneTime = 0f;

        // Checked before the "Air" tag, so a single-prefab generator always uses the slow timing.
        if (objectsPrefab.Length == 1)
        {
            delayCreateTime = Random.Range(9.0f, 13.0f);
            repeatRateOneTime = Random.Range(12.0f, 16f);
        }
        else if(tag == "Air")
        {
            delayCreateTime = 4f;
            repeatRateOneTime = Random.Range(5f, 10f);

        }
        else
        {
            delayCreateTime = Random.Range(1.0f, 2.0f);
            repeatRateOneTime = Random.Range(1.5f, 3f);

        }
            


        // Both times are drawn once per call, so the interval stays fixed until the generator
        // restarts. The string must match the method name.
        InvokeRepeating("CreateObject", delayCreateTime, repeatRateOneTime);
    }
    public void CancelGenerator(bool clean = false)
    {
        CancelInvoke("CreateObject");
        if (clean)
        {
            Object[] spikes = GameObject.FindGameObjectsWithTag("spike");
            Object[] monsterAs = GameObject.FindGameObjectsWithTag("spike monster A");
            Object[] monsterBs = GameObject.FindGameObjectsWithTag("spike monster B");
            Object[] swords = GameObject.FindGameObjectsWithTag("Sword");
            Object[] doubleSwords = GameObject.FindGameObjectsWithTag("DoubleSword");
            Object[] slimes = GameObject.FindGameObjectsWithTag("Slime");
            Object[] kunais = GameObject.FindGameObjectsWithTag("Kunai");
            Object[] healths = GameObject.FindGameObjectsWithTag("Health");
            Object[] kunaisDown = GameObject.FindGameObjectsWithTag("KunaiAttack");
            DestroyEnemies(spikes);
            DestroyEnemies(monsterAs);
            DestroyEnemies(monsterBs);
            DestroyEnemies(swords);
            DestroyEnemies(doubleSwords);
            DestroyEnemies(slimes);
            DestroyEnemies(kunais);
            DestroyEnemies(healths);
            DestroyEnemies(kunaisDown);


        }
    }

    private void DestroyEnemies(Object[] enemies)
    {
        // Each found Object is cast to GameObject.
        foreach(GameObject go in enemies)
        {
            Destroy(go);
        }
    }
}
