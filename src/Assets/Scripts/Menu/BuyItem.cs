using UnityEngine;

public class BuyItem : MonoBehaviour 
{
	// popup box to confirm purchase
	public GameObject confirmPopUpBox;
	
	// popup box to tell player they dont have enough shells
	public GameObject insufficientShellsPopupBox;
	
	// has the player confirmed their purchase
	bool confirmed;
	
	// OnClick event used by buy button
	void OnClick()
	{
		// if the player can purchase the selected item do so
		if(PlayerManager.FishMarket.CanPlayerPurchase())
		{
			// Clearing the flag opens one round in which only the first of confirm or cancel takes
			// effect.
			confirmed = false;
			confirmPopUpBox.SetActiveRecursively(true);
		}
		// otherwise let the player know they don't have enough shells
		else
		{
			insufficientShellsPopupBox.SetActiveRecursively(true);
		}
	}


	public void OkayInsufficinetShells()
	{
		insufficientShellsPopupBox.SetActiveRecursively(false);
	}
	
	// used if player cancels purchase
	public void CancelPurchase()
	{
		// Once confirmed is set, further cancel or confirm clicks do nothing until OnClick opens
		// the popup again.
		if(!confirmed)
		{
			confirmed = true;
			confirmPopUpBox.SetActiveRecursively(false);
		}
	}
	
	// used when player confirms purchase
	public void ConfirmPurchase()
	{
		if(!confirmed)
		{
			// Set before buying so that a repeated confirm click is ignored.
			confirmed = true;
			
			// FishMarket keeps track of all of the UsableItems used
			// in the FishMarket
			PlayerManager.FishMarket.FinalizePurchase();
			confirmPopUpBox.SetActiveRecursively(false);
		}
	}	
	
}
