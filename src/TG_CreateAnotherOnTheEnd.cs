/*
 * Builds a horizontal strip of pooled sprite pieces under this object and scrolls it against the
 * player's horizontal velocity, so the strip looks endless. Init fills the strip by calling
 * CreateNext minCount times, and each call appends a random prefab after the last child. Each
 * LateUpdate does three things in order: it recycles the first child once it is wholly left of the
 * main camera and appends a replacement, it shifts the parent, and it re-centres the parent near
 * zero. Subclasses must set prefabs before they call Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_CreateAnotherOnTheEnd : MonoBehaviour
{
    public int minCount;
    /// <summary>
    /// Must hold at least one prefab before Init runs, because GetRandomPrefab indexes into it.
    /// </summary>
    protected List<GameObject> prefabs;
    public float speed;

    protected GameObject player;
    protected Rigidbody playerRigidBody;

    protected Vector3 prevPlayerPos;

    protected virtual void Init()
    {
        player = TG_StaticVars.instance.player;
        playerRigidBody = player.GetComponent<Rigidbody>();

        for (int i = 0, count = minCount; i < count; i++)
        {
            CreateNext();
        }
    }

    protected virtual void CreateNext()
    {
        if (transform.childCount > 0)
        {
            GameObject lastChild = transform.GetChild(transform.childCount - 1).gameObject;
            float lastChildWidth = lastChild.GetComponent<SpriteRenderer>().bounds.size.x;
            // The new piece is placed one last-child width to the right of the last child and
            // keeps its own y. For example, a last child at x = 10 that is 4 units wide puts the
            // new piece at x = 14.
            Vector3 newPosition = lastChild.transform.position;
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
        }
        else
        {
            // The first piece keeps the local position it has, because SetParent is called with
            // worldPositionStays false.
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

    protected GameObject GetRandomPrefab()
    {
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Count - 1 can be picked.
        int index = Random.Range(0, prefabs.Count);
        return prefabs[index];
    }

    void Start () {
		
	}

    protected void LateUpdate()
    {
        UpdateBackground();
    }

    protected virtual void UpdateBackground()
    {
        if(transform.childCount > 0)
        {
            Transform firstChild = transform.GetChild(0);
            float width = firstChild.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
            Vector3 childPos = firstChild.position;
            // Adding half the width tests the right edge of a centred sprite, so a piece is
            // recycled only after it has fully left the view. Only the first child is checked each
            // frame.
            childPos.x += width * 0.5f;

            Vector3 childVp = Camera.main.WorldToViewportPoint(childPos);
            if (childVp.x < 0f)
            {
                TG_ObjectPooler.instance.SaveGameObject(firstChild.gameObject);
                CreateNext();
            }
        }
        MoveBackground();
        ResetPosition();
    }

    protected virtual void MoveBackground()
    {
        if (player != null)
        {
            Vector3 pos = transform.position;

            // The strip moves opposite to the player. With speed 0.5, a velocity of 10 and a 0.02
            // s frame, the strip moves 0.1 units left.
            pos.x -= playerRigidBody.velocity.x * speed * Time.deltaTime;
            transform.position = pos;
        }
    }

    protected void ResetPosition()
    {
        // Setting the parent to x = 0 and adding the old offset to each child's world x leaves
        // every child in place. For example, a parent at -1200 with a child at 300 gives the child
        // a local x of 1500; after the parent moves to 0, adding -1200 puts the child back at 300.
        if (Mathf.Abs(transform.position.x) > 1000f)
        {
            Vector3 pos = transform.position;
            float offsetX = pos.x;
            pos.x = 0;
            transform.position = pos;
            for (int i = 0, count = transform.childCount; i < count; i++)
            {
                Transform child = transform.GetChild(i);
                pos = child.position;
                pos.x += offsetX;
                child.position = pos;
            }
        }
    }
}
