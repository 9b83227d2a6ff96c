/*
 * Lays foreground pieces end to end as the base strip does. After the first piece, only about
 * three in ten are left active; the others stay as hidden placeholders that keep their slot in the
 * row.
 */
using UnityEngine;

public class TG_CreateForeground : TG_CreateAnotherOnTheEnd
{
    void Start () {
        prefabs = TG_ThemeManager.instance.currentTheme.foregroundPrefabs;
        
        Init();
    }

    protected override void CreateNext()
    {
        if (transform.childCount > 0)
        {
            GameObject lastChild = transform.GetChild(transform.childCount - 1).gameObject;
            // Read from the sprite, since a piece hidden as a gap has empty renderer bounds.
            float lastChildWidth = lastChild.GetComponent<SpriteRenderer>().sprite.bounds.size.x * lastChild.transform.lossyScale.x;
            Vector3 newPosition = lastChild.transform.position;
            // The width is the sprite's local width times its world scale. For example, a 2-unit
            // sprite at scale 1.5 spans 3 units.
            newPosition.x += lastChildWidth;

            GameObject prefab = GetRandomPrefab();
            string prefabName = prefab.name;
            lastChild = TG_ObjectPooler.instance.GetGameObject(prefabName);
            
            if (lastChild == null)
            {
                lastChild = Instantiate(prefab);
            }
            lastChild.name = prefabName;
            lastChild.transform.SetParent(transform, false);
            newPosition.y = lastChild.transform.position.y;
            lastChild.transform.position = newPosition;

            // Random.Range(0, 10) returns 0 to 9, so the values 0, 1 and 2 (three out of ten) show
            // the piece.
            int rand = Random.Range(0, 10);
            if (rand < 3)
            {
                lastChild.SetActive(true);
            }
            else
            {
                // A hidden piece stays a child, so the next piece is still spaced by this piece's
                // sprite width.
                lastChild.SetActive(false);
            }
        }
        else
        {
            GameObject prefab = GetRandomPrefab();
            string prefabName = prefab.name;
            GameObject piece = TG_ObjectPooler.instance.GetGameObject(prefabName);
            if (piece == null)
            {
                piece = Instantiate(prefab);
            }
            piece.name = prefabName;
            piece.transform.SetParent(transform, false);
        }
    }

    new void LateUpdate()
    {
        base.LateUpdate();
    }
}
