using UnityEngine;

/// <summary>
/// Holds the market UI for this scene. On Awake it hands its references to the FishMarket reached
/// through PlayerManager, replacing any from an earlier visit.
/// </summary>
public class FishMarketDisplay : MonoBehaviour 
{
	// displays the players shell amount to purchase items with
	public UILabel shellsLabel;

	// shows description as default if no item is selected
	public UILabel itemDescriptionLabel;
	
	// the items the player can either use and/or buy
	public UsableItem[] usableItems;
	
	// set the name of the item the player has selected
	public UILabel itemName;
	
	// set the description of the item the player has selected
	public UILabel itemDescription;
	
	// set the cost of the item the player has selected
	public UILabel itemCost;
	
	// set the use of the item the player has selected (either single use or permanent)
	public UILabel itemUse;
	
	// set the label that shows if the player already bought an item
	public UILabel itemAlreadyBought;
	
	// the scroll bar that is used to scroll the item description
	public UIScrollBar itemScrollBar;
	
	// set fish market everything up for purchase upon upon entering the fish market
	void Awake()
	{
		// store the variables created above in the FishMarket kept by the PlayerManager
		// so that it can reference the UI for the items
		PlayerManager.FishMarket.shellsLabel = shellsLabel;
		
		PlayerManager.FishMarket.itemDescriptionLabel = itemDescriptionLabel;

		PlayerManager.FishMarket.itemName = itemName;
		PlayerManager.FishMarket.itemDescription = itemDescription;
		PlayerManager.FishMarket.itemCost = itemCost;
		PlayerManager.FishMarket.itemUse = itemUse;
		PlayerManager.FishMarket.itemAlreadyBought = itemAlreadyBought;			
		
		// Must be set before loading or reassigning, since both walk this array.
		PlayerManager.FishMarket.usableItems = usableItems;
		PlayerManager.FishMarket.itemScrollBar = itemScrollBar;
		
		// reload Progress if this is a fresh boot
		if(!PlayerManager.FishMarket.LoadedProgress)
		{
			// The first entry loads saved unlocks and applies the unlocked items.
			PlayerManager.FishMarket.LoadItemProgress();
		}
		// otherwise just reassign the loaded progress to the new items/scene
		else
		{
			PlayerManager.FishMarket.ReAssignItems();
		}
		// make sure the sub always defaults to the first sub
		// upon entering the fish market
		PlayerManager.Upgrades.UnlockSub(0);
		
		// set the players shell count
		PlayerManager.FishMarket.SetShellLabel();
	}
	
	// set everything back to default when player leaves the fish market
	public void LeavingFishMarket()
	{
		// With no selection, CanPlayerPurchase refuses until a new item is clicked.
		PlayerManager.FishMarket.selectedItem = null;
		itemScrollBar.scrollValue = 0f;
		
		itemName.text = string.Empty;
		itemDescription.text = string.Empty;
		itemCost.text = string.Empty;
		itemUse.text = string.Empty;
		itemAlreadyBought.text = string.Empty;
	}

}
