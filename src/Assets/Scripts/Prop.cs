using UnityEngine;

//	A prop of the ocean floor, shown in the aquarium, that belongs to the props of one boss
public class Prop : AquariumObject
{
	public enum BossNames
	{
		HammerHead,
		Siren,
		Leviathan
	}
	
	/// <summary>
	/// Left unset, a prop belongs to HammerHead, the first value.
	/// </summary>
	public BossNames belongsTo;
}
