/*
 * Scales the sprite to cover the main camera's orthographic view while keeping its aspect ratio,
 * redoing this only on frames where the screen size has changed.
 */
using UnityEngine;


// ReSharper disable CheckNamespace
public class TG_BackgroundResizer : MonoBehaviour
{
    float screenWidth;

    float screenHeight;

    void Start()
    {
    }

    void Resize()
    {
        // The cached size starts at zero, so the first Update resizes.
        if (screenWidth != Screen.width || screenHeight != Screen.height)
        {
            // Do Resize
            SpriteRenderer spr = GetComponent<SpriteRenderer>();
            float width = spr.sprite.bounds.size.x;
            float height = spr.sprite.bounds.size.y;
            float worldScreenHeight = Camera.main.orthographicSize * 2f;
            float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
            float widthRatio = worldScreenWidth / width;

            float heightRatio = worldScreenHeight / height;
            Vector3 scale = new Vector3(heightRatio, heightRatio, 1);
            float newWidth = width * heightRatio;
            // Example: a view 10 high at 16:9 is about 17.8 wide; a 10 by 10 sprite scaled by
            // height is only 10 wide, so the width ratio 1.78 is used on both axes and the sprite
            // overflows vertically.
            if (newWidth < worldScreenWidth)
            {
                scale.x = widthRatio;
                scale.y = widthRatio;
            }

            this.transform.localScale = scale;
            screenWidth = Screen.width;
            screenHeight = Screen.height;
        }
    }

    void Update()
    {
        Resize();
    }
}
