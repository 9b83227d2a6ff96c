/*
 * Spins the object about its Y axis at 100 degrees per second from its starting angles.
 */
using UnityEngine;

// ReSharper disable CheckNamespace

public class Rotate : MonoBehaviour
{
    private Vector3 angle;
    //INITIALIZATION

    void Start()
    {
        angle = transform.eulerAngles;
    }

    //UPDATE

    void Update()
    {
        angle.y += (Time.deltaTime * 100f);
        transform.eulerAngles = angle;
    }
}
