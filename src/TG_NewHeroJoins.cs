/*
 * Swaps the hero shown in heroPlaceHolder for the costume last picked in TG_PlayerManager, keeping
 * the old child's anchored position.
 */
using UnityEngine;

public class TG_NewHeroJoins : MonoBehaviour 
{
	public TG_UIAnimations uiAnimation;
	public GameObject heroPlaceHolder;

	public void ChangeHero()
	{
		// The placeholder needs at least one child, because GetChild(0) throws on an empty one.
		// The position is read before Destroy, which removes the object only at the end of the
		// frame.
		Transform child = heroPlaceHolder.transform.GetChild (0);
		Vector3 position = child.GetComponent<RectTransform> ().anchoredPosition;
		Destroy (child.gameObject);
        GameObject newCostumeSelection = Instantiate(TG_PlayerManager.instance.lastCostumePicked.costumeSelectionPrefab);
        Vector3 scale = newCostumeSelection.transform.localScale;
        scale.Set(200, 200, 1);
        newCostumeSelection.transform.localScale = scale;
        TG_HeroSelection selection = newCostumeSelection.GetComponent<TG_HeroSelection>();
        selection.baseLocked.SetActive(false);
        selection.baseUnlocked.SetActive(false);
        selection.PoseMode();
        newCostumeSelection.transform.SetParent(heroPlaceHolder.transform, false);
        newCostumeSelection.GetComponent<RectTransform>().anchoredPosition = position;
	}
}
