/*
 * Holds one serialized flag, isStartWayPoint, for other scripts to read.
 */
using UnityEngine;

[System.Serializable]
public class TG_WayPoint : MonoBehaviour
{
    public bool isStartWayPoint;
}
