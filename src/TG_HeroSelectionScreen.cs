/*
 * Keeps a static reference to the newest hero selection screen and plays the menu music on start.
 */
using UnityEngine;

public class TG_HeroSelectionScreen : MonoBehaviour 
{
	public static TG_HeroSelectionScreen instance;

	public TG_ContentScroll contentScroll;

	void Awake()
	{
		if(instance != null)
		{
			// Destroys the older component, not its GameObject, before this one takes the static
			// slot.
			Destroy(instance);
		}

		instance = this;
	}

	void Start()
	{
		TG_SoundManager.instance.playMenuMusic();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
