using UnityEngine;
using System.Collections;

public class FishMarket : MonoBehaviour 
{
	// displays the players shell amount to purchase items with
	public UILabel shellsLabel;

	// shows description as default if no item is selected
	public UILabel itemDescriptionLabel;
	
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
	
	// the items the player can either use and/or buy
	public UsableItem[] usableItems;
	
	/// <summary>
	/// Holds the Item objects between market visits. ReAssignItems puts them back onto the new
	/// scene's UsableItems by index.
	/// </summary>
	Item[] items;

	public UsableItem selectedItem;
	
	Item[] serializedItems;
	
	/// <summary>
	/// Set by the first LoadItemProgress. Later visits reassign items instead of loading them
	/// again.
	/// </summary>
	bool loadedProgress;
	
	public Item[] Items
	{
		get { return items; }
	}
	
	public Item[] SerializedItems
	{
		get { return serializedItems; }
		set { serializedItems = value;}
	}
	
	public bool LoadedProgress
	{
		get { return loadedProgress;}
	}
	public void SetShellLabel()
	{
		// sets label to the player's shell count
		shellsLabel.text = PlayerManager.PlayerShells.ToString();
	}
	
	// updates shell label and has shell label slowly start incrementing/decrementing
	// to the newShellValue
	public void UpdateShellLabel(int newShellValue)
	{
		StartCoroutine(RemoveShellTally(newShellValue));
	}
	
	// used to fade the shell tally coudner
	public IEnumerator RemoveShellTally(int newShellValue)
	{
		// the current value that will increment or decrement every frame (deltaTime)
		int currentValue = PlayerManager.PlayerShells;
		
		// the time it takes to finish the tally
		float timeToTally = 2f;
		
		float startTime = Time.time;
		while(Time.time < startTime + timeToTally)
		{
			// lerp from the current shell value to the new shell value 
			currentValue = (int)Mathf.Lerp(currentValue, newShellValue, ((Time.time - startTime)/timeToTally));
			shellsLabel.text = currentValue.ToString();
			yield return null;
		}
		// if there is any missed shells that didnt tally in the lerp set it to the final tally's value
		shellsLabel.text = newShellValue.ToString();
		yield return null;		
	}
	
	// used to set single use items as true (use only once) and then reset are changes that
	// those items gave to the subs (upgrades)
	public void LockSingleUseItems()
	{
		// Relocks bought single-use items so they must be bought again. ResetUpgrades then clears
		// all applied upgrades; unlocked permanent items are reapplied when the market next loads
		// or reassigns them.
		for(int i=0; i < items.Length; i++)
		{
			if(items[i].singleUse && items[i].unlocked)
			{
				items[i].unlocked = false;
			}
		}
		
		PlayerManager.Upgrades.ResetUpgrades();
	}
	
	// used when FishMarket is created (if the player is exiting from a game mode to the Fish Market)
	// to assign items to usable items in the scene so that the player can keep their
	// unlocked items even after using them in game modes
	public void LoadItemProgress()
	{
		loadedProgress = true;
		// Shares the UsableItems' Item objects, so a change to unlocked is seen through both.
		items = new Item[usableItems.Length];
		
		// fill up the items array with the usable items in the Fish Market
		for(int i = 0; i < usableItems.Length; i++)
		{
			items[i] = usableItems[i].Item;
		}
		
		// will be null if the player didnt buy anything yet
		if(serializedItems == null)
		{
			// With no save, items keep their inspector values and no upgrade is applied.
			return;
		}
		else
		{
			// transfer items from the serialized object to the current unlocked items that use have
			for(int i = 0; i < usableItems.Length; i++)
			{
				// Saved items are matched by index. A shorter save or a null entry leaves those
				// items as they were.
				if(i < serializedItems.Length && serializedItems[i] != null)
				{
					usableItems[i].Item.unlocked = serializedItems[i].unlocked;
					
					// if the player has already bought the item (upgrade) then use it (give the upgrade)
					if(usableItems[i].Item.unlocked)
					{
						usableItems[i].UseItem();
					}
				}
			}
		}	
		
	}

	
	// if the player wants to re enter the fish market from a game mode
	// save the usable items in the new scene with the previously bought items
	public void ReAssignItems()
	{
		// only if the player previously bought an item
		if(items!=null)
		{
			// Expects the new scene's usableItems to have the same count and order as items.
			for(int i = 0; i < usableItems.Length; i++)
			{
				usableItems[i].Item = items[i];
				
				// if the player has already bought the item (upgrade) then use it (give the upgrade)
				if(usableItems[i].Item.unlocked)
				{
					usableItems[i].UseItem();
				}
			}
		}			
	}
	
	// determine wether or not the player has enough money to purchase an item
	public bool CanPlayerPurchase()
	{
		// Refuses on no selection, an owned item or too few shells. A cost equal to the balance is
		// allowed.
		if(selectedItem != null && !selectedItem.Item.unlocked && selectedItem.Item.cost <= PlayerManager.PlayerShells)
		{
			return true;
		}
		
		return false;
	}
	
	// when the player buys an item remove the shells they used to buy it and get the upgrade
	public void FinalizePurchase()
	{
		// Rechecked so the charge only happens while the buy button's conditions still hold.
		if(CanPlayerPurchase())
		{
			// remove shells from player
			UpdateShellLabel(PlayerManager.PlayerShells - selectedItem.Item.cost);
			// The tally coroutine has already read the old count as its start, so this subtraction
			// must stay after it.
			PlayerManager.PlayerShells -= selectedItem.Item.cost;
			// unlock to true so the player knows they own it and doesnt buy it again 
			selectedItem.Item.unlocked = true;
			
			selectedItem.UseItem();
			
			// save the purchase
			PlayerManager.Settings.SaveSettings();
			// Refreshes the labels so that "already bought" shows at once.
			selectedItem.SetItemDisplay();
		}
	}
}
