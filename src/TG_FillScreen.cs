/*
 * Each frame, places this object just beyond the main camera's near clip plane, facing the camera,
 * and scales it from the field of view and aspect ratio so it covers the whole view.
 */
using UnityEngine;

public class TG_FillScreen : MonoBehaviour
{
    // Update is called once per frame
    void Update ()
    {
        Camera cam = Camera.main;

        float dist = cam.nearClipPlane + 0.01f;
        transform.position = cam.transform.position + cam.transform.forward * dist;
        transform.LookAt(cam.transform);
        transform.Rotate(90, 0, 0);

        // Height of the view at that distance; dividing by 10 sizes a mesh that is 10 units across
        // in its local X and Z.
        float h = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad * 0.5f) * dist * 2f;
        transform.localScale = new Vector3((h * cam.aspect)/10  , 1 , h/10);		
    }		
}
