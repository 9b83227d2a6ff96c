/*
 * Keeps this object under the character's x and z each frame, pointing straight down, with a
 * height set by the ground found below the character.
 */
using UnityEngine;

public class TG_BlobProjector : MonoBehaviour
{

    public Transform character;
    public LayerMask groundLayer;
    public float initialY;
    private float groundHeight;
    public float characterHeight = 5f;

    // Use this for initialization
    void Start()
    {

    }

    public void Init()
    {
        initialY = transform.position.y;

    }
    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 pos = transform.position;
        // Uses the ground height from the previous frame, because the raycast runs after this
        // line. For example, ground 0, initialY 1 and character at 2 give y = -1.
        pos.y = groundHeight + initialY - (character.position.y - groundHeight);

        RaycastHit rh;
        if (Physics.Raycast(character.position + new Vector3(0, characterHeight, 0), -Vector3.up, out rh, Mathf.Infinity, groundLayer))
        {
            groundHeight = rh.point.y;
        }

        transform.rotation = Quaternion.LookRotation(Vector3.down);

        pos.x = character.position.x;
        pos.z = character.position.z;
        transform.position = pos;
    }
}
