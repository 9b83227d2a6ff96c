/*
 * Holds one costume's catalogue data, prices, prefabs, lock flag and gacha weight; chanceMin and
 * chanceMax are hidden from the Inspector and filled by TG_CostumeManager.
 */
using UnityEngine;

public class TG_Costume : MonoBehaviour
{

    public string id;
    public string name;
    public string desc;
    public string languageID;

    public int priceInGame;
    public string priceReal;
    [HideInInspector]
    public int chanceMin;
    [HideInInspector]
    public int chanceMax;

    public GameObject costumeSelectionPrefab;
    public GameObject costumePrefab;

    public string inappID;
    public bool isLocked = true;
    public int chance = 1;

    void Start()
    {
    }

    void Update()
    {
    }
}
