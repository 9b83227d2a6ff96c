/*
 * Creates eight child sprites around a point offsetY above this object, and turns them around that
 * point every frame. At each interval it also sends out a trail object in a random up-left
 * direction. That object moves until its lifetime runs out. It is then deactivated and moved from
 * bats to batsUsed, so CreateBat can reuse it before making a new instance. OnDestroy empties both
 * lists and destroys every object in them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_BugsTrail : MonoBehaviour
{

    public GameObject bat;
    public List<GameObject> bats;
    public List<GameObject> batsUsed;
    public List<GameObject> surroundingBats;
    /// <summary>
    /// Adds up deltaTime between spawns. It is reset to zero rather than reduced by interval, so
    /// the time left over past the interval is dropped.
    /// </summary>
    private float intervalCounter;
    public float dist = 3f;
    public float speedMin = 3f;
    public float speedMax = 5f;
    public float speedSurrBat = 4f;
    public float offsetY = 2f;
    public float interval = 0.1f;
    public float lifetime = 2f;
    // Use this for initialization
    void Start()
    {
        bats = new List<GameObject>();
        batsUsed = new List<GameObject>();
        surroundingBats = new List<GameObject>();
        // Places eight copies around the centre. Four sit on the axes at dist * 0.5 and four on
        // the diagonals at dist * 0.4 per axis. With dist 3 that gives 1.5 on the axes and 1.2 per
        // axis on the diagonals, about 1.70 from the centre. Making them children of this object
        // makes them follow it.
        GameObject tempBat = Instantiate(bat);
        Vector3 pos = this.transform.position;
        pos.y += offsetY;
        pos.x += dist * 0.5f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;


        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.x -= dist * 0.5f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;


        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.y += dist * 0.5f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;


        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.y -= dist * 0.5f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;


        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.y += dist * 0.4f;
        pos.x += dist * 0.4f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;

        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.y -= dist * 0.4f;
        pos.x -= dist * 0.4f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;

        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.y -= dist * 0.4f;
        pos.x += dist * 0.4f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;

        tempBat = Instantiate(bat);
        pos = this.transform.position;
        pos.y += offsetY;
        pos.y += dist * 0.4f;
        pos.x -= dist * 0.4f;
        tempBat.transform.position = pos;
        tempBat.transform.SetParent(this.transform);
        surroundingBats.Add(tempBat);
        tempBat.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }

    void UpdateSurroundingBats()
    {
        int cnt = surroundingBats.Count;
        // Walks the list from the end to the start, which has no effect here because nothing is
        // removed.
        for (int i = cnt - 1; i >= 0; i--)
        {
            Transform t = surroundingBats[i].transform;
            Vector3 center = this.transform.position;
            center.y += offsetY;
            // RotateAround takes degrees, so speedSurrBat 4 turns each sprite 4 degrees per second
            // about the Z axis.
            t.RotateAround(center, Vector3.forward, speedSurrBat * Time.deltaTime);
            // Sets the rotation back to identity so each sprite moves around the circle but stays
            // upright.
            t.rotation = Quaternion.identity;
        }
    }
    void CreateBat()
    {
        GameObject curBat;
        if (batsUsed.Count > 0)
        {
            // Takes the object that was added to the pool earliest, at index 0, and turns it back
            // on.
            curBat = batsUsed[0];
            batsUsed.RemoveAt(0);
            curBat.SetActive(true);
        }
        else
        {
            curBat = Instantiate(bat);
            // Only new instances get their x scale negated. Reused objects already carry that
            // flip, so it is never applied twice.
            Vector3 flipScale = curBat.transform.localScale;
            flipScale.x *= -1;
            curBat.transform.localScale = flipScale;
        }
        TG_Bat batScript = curBat.GetComponent<TG_Bat>();
        batScript.speed = Random.Range(speedMin, speedMax);
        batScript.lifetime = lifetime;

        // x is in [-1, 0] and y is in [0, 1], so every direction points up and to the left.
        // Normalizing makes speed alone set the distance moved per second.
        batScript.direction = new Vector3(Random.Range(-1f, 0f), Random.Range(0f, 1f), 0f);
        batScript.direction.Normalize();
        curBat.transform.position = this.transform.position;
        // The object gets the shared parent rather than this transform, so it does not follow the
        // emitter after it is spawned.
        curBat.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform);
        bats.Add(curBat);
    }

    void OnDestroy()
    {
        while (batsUsed.Count > 0)
        {
            GameObject curBat = batsUsed[0];
            batsUsed.RemoveAt(0);
            Destroy(curBat);
        }
        while (bats.Count > 0)
        {
            GameObject curBat = bats[0];
            bats.RemoveAt(0);
            Destroy(curBat);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Spawning comes last, so a new object first moves on the next frame.
        UpdateSurroundingBats();
        UpdateBats();
        intervalCounter += Time.deltaTime;
        if (intervalCounter >= interval)
        {
            intervalCounter = 0;
            CreateBat();
        }
    }

    void UpdateBats()
    {
        int cnt = bats.Count;
        // Walks the list backward so RemoveAt(i) does not shift the items that are still to be
        // checked.
        for (int i = cnt - 1; i >= 0; i--)
        {
            GameObject curBat = bats[i];
            TG_Bat batScript = curBat.GetComponent<TG_Bat>();
            curBat.transform.position += batScript.direction * batScript.speed * Time.deltaTime;
            // The countdown is stored on the TG_Bat component, and CreateBat resets it whenever
            // the object is reused.
            batScript.lifetime -= Time.deltaTime;
            // With lifetime 2 and interval 0.1, about twenty objects are active at once.
            if (batScript.lifetime < 0f)
            {
                curBat.SetActive(false);
                bats.RemoveAt(i);
                batsUsed.Add(curBat);
            }
        }
    }
}
