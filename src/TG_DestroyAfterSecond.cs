/*
 * Hands its game object to TG_ObjectPooler.SaveGameObject lifetime seconds after StartSaving is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class TG_DestroyAfterSecond : MonoBehaviour
{
    public float lifetime;


	// Use this for initialization
	void Start ()
    {
	}

    public void StartSaving()
    {
        Invoke("SaveToPooler", lifetime);
    }

    void SaveToPooler()
    {
        TG_ObjectPooler.instance.SaveGameObject(gameObject);
    }
}
