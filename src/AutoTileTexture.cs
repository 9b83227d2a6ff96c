/*
 * Tiles the renderer's main texture in proportion to the object's world scale, so the texture
 * repeats instead of stretching; call RecalculateTextScale after resizing.
 */
using UnityEngine;

// ReSharper disable CheckNamespace

public class AutoTileTexture : MonoBehaviour
{
    public float scaleX;
    public float scaleY;
    
    void Start()
    {
    }

    void Update()
    {

    }

    void OnDrawGizmos()
    {
    }

    public void RecalculateTextScale()
    {
        Renderer r = this.gameObject.GetComponent<Renderer>();
        float objectX = this.transform.lossyScale.x;
        float objectY = this.transform.lossyScale.y;
        // Example: lossy scale 4 by 2 with scaleX and scaleY of 0.5 gives a texture scale of 2 by
        // 1.
        Vector2 scale = new Vector2(objectX * scaleX , objectY * scaleY);
        r.material.SetTextureScale("_MainTex", scale);
        r.material.SetTextureOffset("_MainTex", Vector2.zero);
    }
}
