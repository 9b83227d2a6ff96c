/*
 * Keeps a set of pooled clouds drifting across the view, each with a random scale, height and
 * TG_Cloud speed. Init scatters minCount clouds over the view and up to half a screen beyond its
 * right edge, and CreateNext spawns a single cloud just past the right edge. UpdateBackground
 * checks every cloud, not only the first. It recycles each cloud that has passed the left edge and
 * spawns a replacement, then applies the shared parallax move and re-centring.
 */
using UnityEngine;

public class TG_CreateClouds : TG_CreateAnotherOnTheEnd
{
    void Start()
    {
        prefabs = TG_ThemeManager.instance.currentTheme.cloudPrefabs;
        Init();
    }

    new void LateUpdate()
    {
        base.LateUpdate();
    }

    protected override void Init()
    {
        player = TG_StaticVars.instance.player;
        playerRigidBody = player.GetComponent<Rigidbody>();

        for (int i = 0; i < minCount; i++)
        {
            GameObject prefab = GetRandomPrefab();
            string prefabName = prefab.name;
            GameObject cloud = TG_ObjectPooler.instance.GetGameObject(prefabName);
            if (cloud == null)
            {
                cloud = Instantiate(prefab);
            }
            cloud.name = prefabName;
            {
                Vector3 scale = cloud.transform.localScale;
                // The float overload of Random.Range includes both ends, so the uniform scale lies
                // between 0.5 and 1.1, and z stays at 1.
                float randScale = Random.Range(0.5f, 1.1f);
                scale.Set(randScale, randScale, 1f);
                cloud.transform.localScale = scale;
            }
            cloud.transform.SetParent(transform, false);

            Vector3 pos = cloud.transform.position;
            {
                // A viewport x of 1.5 is half a screen width past the right edge, so some of the
                // first clouds start off screen.
                float randPos = Random.Range(0f, 1.5f);
                Vector3 vp = new Vector3(randPos, 0f, cloud.transform.position.z);
                float xWorld = Camera.main.ViewportToWorldPoint(vp).x;
                
                // The height range comes from the shared settings object, so all clouds share the
                // same vertical band.
                float yRand = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
                pos.x = xWorld;
                pos.y = yRand;
                cloud.transform.position = pos;
            }

            cloud.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
        }
    }

    protected override void CreateNext()
    {
        GameObject prefab = GetRandomPrefab();
        string prefabName = prefab.name;
        GameObject cloud = TG_ObjectPooler.instance.GetGameObject(prefabName);
        if (cloud == null)
        {
            cloud = Instantiate(prefab);
        }
        cloud.name = prefabName;
        cloud.transform.SetParent(transform, false);

        {
            Vector3 scale = cloud.transform.localScale;
            float randScale = Random.Range(0.5f, 1.1f);
            scale.Set(randScale, randScale, 1f);
            cloud.transform.localScale = scale;
        }

        float width = cloud.GetComponent<SpriteRenderer>().bounds.size.x;
        float xWorld = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, cloud.transform.position.z)).x;

        float yRand = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
        Vector3 newPosition = cloud.transform.position;
        // Adding half the width puts a centred cloud's left edge on the right edge of the view.
        // For example, with the edge at x = 8 and a width of 2, the cloud goes to x = 9.
        newPosition.x = xWorld + (width * 0.5f);
        newPosition.y = yRand;
        cloud.transform.position = newPosition;

        cloud.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
    }

    protected override void UpdateBackground()
    {
        int childCount = transform.childCount;
        // The child count is read once, so replacements that CreateNext appends as last siblings
        // are not checked until the next frame.
        for (int i = childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            float width = child.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
            Vector3 childPos = child.position;
            // As in the base strip, this half-width offset tests the cloud's right edge, so a
            // cloud is recycled only once it is fully off the left side.
            childPos.x += width * 0.5f;

            Vector3 childVp = Camera.main.WorldToViewportPoint(childPos);
            if (childVp.x < 0f)
            {
                if (TG_ObjectPooler.instance != null)
                {
                    TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
                }
                CreateNext();
            }
        }
        MoveBackground();
        ResetPosition();
    }
}
