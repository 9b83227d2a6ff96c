using UnityEngine;

/// <summary>
/// Cloud layer: pieces are placed independently at random height, size and speed rather than
/// chained end to end.
/// </summary>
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

    /// <summary>
    /// Replaces the base fill so the first clouds are scattered across the view instead of lined
    /// up.
    /// </summary>
    protected override void Init()
    {
        player = TG_StaticVars.instance.player;
        playerRigidBody = player.GetComponent<Rigidbody>();

        for (int i = 0, count = minCount; i < minCount; i++)
        {
            GameObject prefab = GetRandomPrefab();
            string prefabName = prefab.name;
            GameObject o = TG_ObjectPooler.instance.GetGameObject(prefabName);
            if (o == null)
            {
                o = Instantiate(prefab);
            }
            o.name = prefabName;
            {
                Vector3 scale = o.transform.localScale;
                // Uniform scale between 0.5 and 1.1 on x and y; z stays 1.
                float randScale = Random.Range(0.5f, 1.1f);
                scale.Set(randScale, randScale, 1f);
                o.transform.localScale = scale;
            }
            o.transform.SetParent(transform, false);

            Vector3 pos = o.transform.position;
            {
                // Viewport x 0 to 1.5 spreads clouds from the left edge to half a screen beyond
                // the right.
                float randPos = Random.Range(0f, 1.5f);
                Vector3 vp = new Vector3(randPos, 0f, o.transform.position.z);
                float xWorld = Camera.main.ViewportToWorldPoint(vp).x;
                
                float yRand = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
                pos.x = xWorld;
                pos.y = yRand;
                o.transform.position = pos;
            }

            // Each cloud needs a TG_Cloud component; its speed is drawn per piece.
            o.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
        }
    }

    protected override void CreateNext()
    {
        GameObject prefab = GetRandomPrefab();
        string prefabName = prefab.name;
        GameObject o = TG_ObjectPooler.instance.GetGameObject(prefabName);
        if (o == null)
        {
            o = Instantiate(prefab);
        }
        o.name = prefabName;
        o.transform.SetParent(transform, false);

        {
            Vector3 scale = o.transform.localScale;
            float randScale = Random.Range(0.5f, 1.1f);
            scale.Set(randScale, randScale, 1f);
            o.transform.localScale = scale;
        }

        float width = o.GetComponent<SpriteRenderer>().bounds.size.x;
        // Viewport x 1 is the right screen edge; adding half the width puts the new cloud just off
        // screen.
        float xWorld = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, o.transform.position.z)).x;

        float yRand = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
        Vector3 newPosition = o.transform.position;
        newPosition.x = xWorld + (width * 0.5f);
        newPosition.y = yRand;
        o.transform.position = newPosition;

        o.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
    }

    protected override void UpdateBackground()
    {
        int childCount = transform.childCount;
        // Every child is checked, walking from the end, because clouds move at different speeds
        // and any of them may leave first.
        for (int i = childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            float width = child.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
            Vector3 childPos = child.position;
            childPos.x += width * 0.5f;

            Vector3 childVp = Camera.main.WorldToViewportPoint(childPos);
            if (childVp.x < 0f)
            {
                // The pooler is checked here but CreateNext still uses it unguarded.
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
