/*
 * Spawns a random crack prefab at the leg position while the character is grounded and alive, at
 * most once per interval. The interval timer only starts after a crack is placed. While the
 * character is airborne or dead, canCrack stays true, so a crack appears on the first grounded
 * frame. Cracks come from the pool by prefab name, or are instantiated when the pool has none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TG_HulkCrack : MonoBehaviour
{

    public List<GameObject> prefabs;
    public TG_CharacterController charControl;
    public Transform legPosition;
    public float interval = 0.2f;

    private bool canCrack = true;
    private float intervalCounter = 0;
    private int totalPrefabs;

    void Start()
    {
        totalPrefabs = prefabs.Count;
    }

    void Update()
    {
        if (!canCrack)
        {
            intervalCounter += Time.deltaTime;
            if (intervalCounter >= interval)
            {
                intervalCounter = 0;
                canCrack = true;
            }
        }
        if (canCrack)
        {
            if (charControl != null)
            {
                if (charControl.grounded && !charControl.dead)
                {
                    var randomIndex = UnityEngine.Random.Range(0, totalPrefabs);
                    string prefabName = prefabs[randomIndex].name;
                    GameObject go = TG_ObjectPooler.instance.GetGameObject(prefabName);
                    if (go == null)
                    {
                        go = Instantiate(prefabs[randomIndex]);
                    }
                    go.name = prefabName;
                    go.transform.position = legPosition.position;
                    canCrack = false;
                }
            }
        }
    }

}
