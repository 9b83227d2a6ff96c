/*
 * Holds one hostage's catalogue data: texts, rarity, selection prefab, bonus costume and coins,
 * and lock flag.
 */
using UnityEngine;

public class TG_Hostage : MonoBehaviour
{

    public string id;
    public string name;
    public string desc;
    public float rarity;
    public GameObject hostageSelectionPrefab;
    public TG_Costume bonusCostume;
    public int bonusCoin;
    public string languageID;
    public bool isLocked = true;

}
