using UnityEngine;

/// <summary>
/// In-app purchases of costumes through the store. Kept across scenes.
/// </summary>
public class TG_InAppManager : MonoBehaviour {

	public static TG_InAppManager instance;

	void Awake(){
		if(instance != null) Destroy(instance);
		instance = this;
	}

	public void Connect(){
		UM_InAppPurchaseManager.Connect();
	}

	public void PurchaseProduct(string productID){
		if(UM_InAppPurchaseManager.Purchase(productID)){
			UnlockCostume(productID);
			RefreshHeroSelection();
		}
	}

	public void RestoreTransactions(){
		foreach(string productID in UM_InAppPurchaseManager.Restore()){
			UnlockCostume(productID);
		}
		RefreshHeroSelection();
	}

	/// <summary>
	/// The store's info on a product, or null when the store has none.
	/// </summary>
	public UM_InAppProduct GetProductInfo(string productID){
		return UM_InAppPurchaseManager.GetProductById(productID);
	}

	void UnlockCostume(string productID){
		TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithInAppID(productID);
		if(costume == null) return;
		costume.isLocked = false;
		if(!TG_CostumeManager.instance.unlockedCostumes.Contains(costume))
			TG_CostumeManager.instance.unlockedCostumes.Add(costume);
	}

	/// <summary>
	/// The open hero selection screen shows the unlocks (and saves them).
	/// </summary>
	void RefreshHeroSelection(){
		if(TG_HeroSelectionScreen.instance != null)
			TG_HeroSelectionScreen.instance.contentScroll.RefreshCostume();
	}
}
