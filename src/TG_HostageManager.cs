/*
 * Keeps the single hostage registry and answers queries over it. Awake snapshots which hostages
 * are unlocked; the other methods scan allHostages or that snapshot in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TG_HostageManager : MonoBehaviour
{

    public static TG_HostageManager instance;

    public List<TG_Hostage> allHostages;
    [HideInInspector]
    public List<TG_Hostage> unlockedHostages;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;

        unlockedHostages = new List<TG_Hostage>();
        int count = allHostages.Count;
        for (int i = 0; i < count; i++)
        {
            TG_Hostage host = allHostages[i];
            if (!host.isLocked)
            {
                unlockedHostages.Add(host);
            }
        }
    }

    /// <summary>
    /// Returns the first locked hostage in list order, or null once all of them are unlocked.
    /// </summary>
    public TG_Hostage FindLockedHostage()
    {
        int count = allHostages.Count;
        for (int i = 0; i < count; i++)
        {
            TG_Hostage host = allHostages[i];
            if (host.isLocked)
            {
                return host;
            }
        }
        return null;
    }

    /// <summary>
    /// foundHost is overwritten on each match, so the last unlocked entry in list order wins; with
    /// none unlocked, the method falls back to the first hostage.
    /// </summary>
    public TG_Hostage FindLastUnlockedHostage()
    {
        int count = allHostages.Count;
        TG_Hostage foundHost = null;
        for (int i = 0; i < count; i++)
        {
            TG_Hostage host = allHostages[i];
            if (!host.isLocked)
            {
                foundHost = host;
            }
        }
        if (foundHost == null)
        {
            foundHost = allHostages[0];
        }
        return foundHost;
    }

    /// <summary>
    /// Matches by id rather than by reference, so any hostage object carrying the same id is found.
    /// </summary>
    public int FindIndexHostage(TG_Hostage selectedHostage)
    {
        int count = allHostages.Count;
        for (int i = 0; i < count; i++)
        {
            TG_Hostage host = allHostages[i];
            if (host.id == selectedHostage.id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Picks uniformly across every hostage, locked or unlocked; the int Range overload excludes
    /// Count, so the index stays in bounds.
    /// </summary>
    public TG_Hostage GetRandomHostage()
    {
        int randHost = UnityEngine.Random.Range(0, allHostages.Count);
        return allHostages[randHost];

    }


    /// <summary>
    /// Returns a position in unlockedHostages, which can differ from the same hostage's position in
    /// allHostages.
    /// </summary>
    public int IdInsideUnlockedHostages(string id)
    {
        int count = unlockedHostages.Count;
        for (int i = 0; i < count; i++)
        {
            TG_Hostage obj = unlockedHostages[i];
            if (id == obj.id)
                return i;
        }
        return -1;
    }

    public TG_Hostage FindHostageWithID(string id)
    {
        int count = allHostages.Count;
        for (int i = 0; i < count; i++)
        {
            var hostage = allHostages[i];
            if (id == hostage.id)
            {
                return hostage;
            }
        }
        return null;
    }

}
