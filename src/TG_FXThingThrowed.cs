/*
 * Throws bursts of randomly chosen prefabs from this object's position, each with a velocity and
 * spin drawn per axis between the min and max vectors. A burst fires on the first Update; after
 * that the component waits a random delay between minDelay and maxDelay before the next burst.
 * Objects come from the shared pool by prefab name when one is available, otherwise they are
 * instantiated.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_FXThingThrowed : MonoBehaviour
{

    public List<GameObject> prefabs;
    public Vector3 velMin;
    public Vector3 velMax;
    public Vector3 angVelMin;
    public Vector3 angVelMax;
    public float minDelay;
    public float maxDelay;
    public int burstNumber = 1;

    private bool canCreate = true;
    private float delay;
    private float delayCounter = 0;
    private int totalPrefabs;
    
    void Start()
    {
        // Cached once, so prefabs added to the list later are never picked.
        totalPrefabs = prefabs.Count;
    }

    void Update()
    {
        if (!canCreate)
        {
            delayCounter += Time.deltaTime;
            if (delayCounter >= delay)
            {
                delayCounter = 0;
                canCreate = true;
            }
        }
        if (canCreate)
        {
            int burstCounter = 0;
            for (burstCounter = 0; burstCounter < burstNumber; burstCounter++)
            {

                int randomIndex = UnityEngine.Random.Range(0, totalPrefabs);
                string prefabName = prefabs[randomIndex].name;
                GameObject go = TG_ObjectPooler.instance.GetGameObject(prefabName);
                if (go == null)
                {
                    go = Instantiate(prefabs[randomIndex], transform.position, Quaternion.identity);
                }
                // Instantiate appends "(Clone)"; resetting the name keeps it equal to the prefab
                // name used as the pool key.
                go.name = prefabName;
                go.transform.position = transform.position;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                Vector3 rbVel = new Vector3(UnityEngine.Random.Range(velMin.x, velMax.x), UnityEngine.Random.Range(velMin.y, velMax.y), UnityEngine.Random.Range(velMin.z, velMax.z));
                Vector3 rbAngVel = new Vector3(UnityEngine.Random.Range(angVelMin.x, angVelMax.x), UnityEngine.Random.Range(angVelMin.y, angVelMax.y), UnityEngine.Random.Range(angVelMin.z, angVelMax.z));
                // Every prefab needs a Rigidbody, since rb is used without a check.
                rb.velocity = rbVel;
                rb.angularVelocity = rbAngVel;

            }

            canCreate = false;
            delay = UnityEngine.Random.Range(minDelay, maxDelay);
            delayCounter = 0;
        }
    }

}
