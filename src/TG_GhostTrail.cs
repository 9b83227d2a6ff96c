/*
 * Leaves a fading afterimage trail. Every repeatEvery seconds it drops a copy of the watched
 * sprite at the root's position and scale, then lowers each copy's alpha by alphaDecrement per
 * second. Copies that reach zero alpha are deactivated and kept in a free list, which
 * SpawnTrailPart reuses before it creates new objects. Example: starting at 0.8 with the default
 * decrement of 0.8, a copy lives about one second, so roughly five are visible at the default 0.2
 * s interval.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_GhostTrail : MonoBehaviour
{

    public float repeatEvery = 0.2f;
    public float alphaDecrement = 0.8f;
    private List<GameObject> trailParts;
    private List<GameObject> freeTrailParts;
    public float repeatEveryCounter = 0;

    public SpriteRenderer spriteRenderer;
    public Transform rootTransform;

    void Start()
    {
        trailParts = new List<GameObject>();
        freeTrailParts = new List<GameObject>();
    }

    void SpawnTrailPart()
    {
        GameObject go;
        SpriteRenderer sr;

        // Recycled parts arrive with alpha at or below zero, so alpha is reset to the starting
        // 0.8.
        if (freeTrailParts.Count > 0)
        {
            go = freeTrailParts[0];
            freeTrailParts.RemoveAt(0);
            go.SetActive(true);
            sr = go.GetComponent<SpriteRenderer>();
            Color col = sr.color;
            col.a = 0.8f;
            sr.color = col;
        }
        else
        {
            go = new GameObject();
            go.name = "ShadowTrail";
            sr = go.AddComponent<SpriteRenderer>();
            Color col = sr.color;
            col.a = 0.8f;
            sr.color = col;
            go.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
        }
        // The sprite is copied on every spawn, so the trail follows the current animation frame.
        sr.sprite = spriteRenderer.sprite;
        sr.sortingLayerName = "Ground";
        sr.sortingOrder = 5;
        go.transform.position = rootTransform.position;
        go.transform.localScale = rootTransform.localScale;

        trailParts.Add(go);
    }


    void Update()
    {

        repeatEveryCounter += Time.deltaTime;
        if (repeatEveryCounter >= repeatEvery)
        {
            repeatEveryCounter = 0;
            SpawnTrailPart();
        }

        int count = trailParts.Count;

        // Iterates backwards because RecycleTrailPart removes entries from trailParts during the loop.
        for (int i = count - 1; i >= 0; i--)
        {
            GameObject go = trailParts[i];
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            Color col = sr.color;
            col.a -= alphaDecrement * Time.deltaTime;
            sr.color = col;
            if (col.a <= 0)
            {
                RecycleTrailPart(go);
            }
        }
    }

    void RecycleTrailPart(GameObject trailPart)
    {
        trailParts.Remove(trailPart);
        trailPart.SetActive(false);
        freeTrailParts.Add(trailPart);
    }

}
