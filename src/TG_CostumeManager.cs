/*
 * Keeps the single costume registry. Awake lists the costumes unlocked at that moment and gives
 * each gacha costume a slice of a cumulative weight range, which GetRandomGatchaCostume rolls
 * against. The lookups scan their list in order and return the first match, or null or -1 when
 * there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TG_CostumeManager : MonoBehaviour
{

    public static TG_CostumeManager instance;

    public List<TG_Costume> allCostumes;
    public List<TG_Costume> gathacableCostumes;
    [HideInInspector]
    public List<TG_Costume> unlockedCostumes;
    public TG_Costume selectedCostume;
    private int gathcaTotalChance = 0;

    void Awake()
    {
        // Destroying instance removes only the earlier manager component, not its GameObject,
        // before this one takes over.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;

        // A snapshot of the isLocked flags at Awake, kept in allCostumes order;
        // IdInsideUnlockedCostumes returns positions in this list.
        unlockedCostumes = new List<TG_Costume>();
        int countOfAllCostumes = allCostumes.Count;
        for (int i = 0; i < countOfAllCostumes; i++)
        {
            TG_Costume costume = allCostumes[i];
            if (!costume.isLocked)
            {
                unlockedCostumes.Add(costume);
            }
        }

        InitGatchableCostume();
    }

    /// <summary>
    /// Recounts from the live isLocked flags, so the result can differ from unlockedCostumes.Count
    /// if flags change after Awake.
    /// </summary>
    public int FindTotalUnlockedCostume()
    {
        int totalUnlocked = 0;
        int countOfAllCostumes = allCostumes.Count;
        for (int i = 0; i < countOfAllCostumes; i++)
        {
            TG_Costume costume = allCostumes[i];
            if (!costume.isLocked)
            {
                totalUnlocked++;
            }
        }
        return totalUnlocked;
    }

    /// <summary>
    /// Gives each costume the half-open range [chanceMin, chanceMax). Example: weights 1, 3, 2 give
    /// [0,1), [1,4) and [4,6), and gathcaTotalChance becomes 7.
    /// </summary>
    private void InitGatchableCostume()
    {
        int currChance = 0;
        TG_Costume costume;
        int countGach = gathacableCostumes.Count;
        for (int i = 0; i < countGach; i++)
        {
            costume = gathacableCostumes[i];
            costume.chanceMin = currChance;
            currChance += costume.chance;
            costume.chanceMax = currChance;
        }
        gathcaTotalChance = currChance + 1;
    }

    public TG_Costume GetRandomGatchaCostume()
    {
        // The int overload of Random.Range excludes the upper bound, so roll runs from 0 to the
        // summed weights inclusive.
        int roll = UnityEngine.Random.Range(0, gathcaTotalChance);
        TG_Costume costume;
        int countGach = gathacableCostumes.Count;
        for (int i = 0; i < countGach; i++)
        {
            costume = gathacableCostumes[i];
            // A costume with weight 0 gets an empty range and is never chosen here; a roll equal
            // to the summed weights (6 in the example above) matches no range.
            if (costume.chanceMin <= roll && roll < costume.chanceMax)
            {
                return costume;
            }
        }
        // When no range matched, the costume is picked uniformly among all gacha costumes.
        int randomIndex = UnityEngine.Random.Range(0, countGach);
        return gathacableCostumes[randomIndex];

    }

    public int IdInsideUnlockedCostumes(string id)
    {
        int count = unlockedCostumes.Count;
        for (int i = 0; i < count; i++)
        {
            TG_Costume obj = unlockedCostumes[i];
            if (id == obj.id)
                return i;
        }
        return -1;
    }

    public TG_Costume FindCostumeWithID(string id)
    {
        int count = allCostumes.Count;
        for (int i = 0; i < count; i++)
        {
            var costume = allCostumes[i];
            if (id == costume.id)
            {
                return costume;
            }
        }
        return null;
    }

    public TG_Costume FindCostumeWithInAppID(string inappID)
    {
        int count = allCostumes.Count;
        for (int i = 0; i < count; i++)
        {
            var costume = allCostumes[i];
            if (inappID == costume.inappID)
            {
                return costume;
            }
        }
        return null;
    }

    public int FindIndexCostumeWithID(string id)
    {
        int count = allCostumes.Count;
        for (int i = 0; i < count; i++)
        {
            var costume = allCostumes[i];
            if (id == costume.id)
            {
                return i;
            }
        }
        return -1;
    }

}
