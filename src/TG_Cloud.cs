/*
 * Slides the object left along world X at speed units per second.
 */
using UnityEngine;

public class TG_Cloud : MonoBehaviour
{

    public float speed;

    void Start()
    {

    }

    void Update()
    {
        Vector3 temp = transform.position;
        temp.x -= speed * Time.deltaTime;
        transform.position = temp;
    }
}
