using UnityEngine;

/// <summary>
/// Base for market items. Subclasses override UseItem to apply their upgrade, and FishMarket calls
/// it on purchase and on reload.
/// </summary>
public abstract class UsableItem : MonoBehaviour 
{
	[SerializeField]
	private Item item;
	
	public Item Item
	{
		get
		{return item;}
		set{item = value;}
	}
	
	/// <summary>
	/// The default does nothing, so an item without an override can be bought but grants no
	/// upgrade.
	/// </summary>
	public virtual void UseItem()
	{
		
	}
	// when the button is clicked (assuming the UIButton is placed on the item)
	// then display the information in the text labels when the player clicks on the item
	void OnClick()
	{
		// make sure the initial item description about pressing isn't there anymore
		PlayerManager.FishMarket.itemDescriptionLabel.gameObject.active = false;
		
		// store selected item into the fish market and then set the displays for the item
		PlayerManager.FishMarket.selectedItem = this;
		SetItemDisplay();
	}
	
	// sets item display so others items can use it
	public void SetItemDisplay()
	{
		PlayerManager.FishMarket.itemName.text = Localization.instance.Get(Item.name);
		PlayerManager.FishMarket.itemDescription.text = Localization.instance.Get(Item.descriptionKey);
		// Example: with cost 50 this shows " <MARKET_COST>: 50 <SHELLS>", including the leading
		// space.
		PlayerManager.FishMarket.itemCost.text = " " + Localization.instance.Get("MARKET_COST") + ": " + Item.cost.ToString() + " " +Localization.instance.Get("SHELLS");
		
		if(Item.singleUse)
		{
			PlayerManager.FishMarket.itemUse.text = " " + Localization.instance.Get("MARKET_GOODFORONE");
			
		}
		else 
		{
			PlayerManager.FishMarket.itemUse.text = " " +Localization.instance.Get("MARKET_PERMASUB");
		}
		
		// set already bought label if is already bought
		if(Item.unlocked)
		{
			PlayerManager.FishMarket.itemAlreadyBought.text = " " +Localization.instance.Get("MARKET_ALREADYBOUGHT");
		}
		// otherwise set the label to blank (need this in case player buys somethiing and clicks another item afterwards)
		else
		{
			PlayerManager.FishMarket.itemAlreadyBought.text = string.Empty;
		}
	}
}
