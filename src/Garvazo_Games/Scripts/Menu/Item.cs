using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class Item : ISerializable
{
	// name of the update the player will be buying (and/or unlocking)
	public string name;
	
	// description key of the update the player will be buying (and/or unlocking)
	public string descriptionKey;
	
	// the cost of the item to the player to unlock/buy
	public int cost;
	
	// is the item a one time use? (One time use items will remove any changes they
	// may have made to the sub after a game mode is completed (if item was used))
	public bool singleUse;
	
	// wether the item has been unlocked and/or purchased (will be either false or true)
	//(item can be purchased from Fish Market and/or unlocked during a game mode
	// i.e. achievements unlock upgrades)
	public bool unlocked;
	
	/// <summary>
	/// Only unlocked is read back. Name, cost and the rest come from inspector data, and
	/// LoadItemProgress copies just this flag onto it.
	/// </summary>
	public Item(SerializationInfo info, StreamingContext ctxt)
	{
		// only the unlocked state is saved
		unlocked = (bool)info.GetValue("Unlocked", typeof(bool));
	}
	
	/// <summary>
	/// The key must match the one the constructor reads.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("Unlocked", unlocked);
	}
}
