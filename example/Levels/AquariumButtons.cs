using UnityEngine;

//	What the aquarium's enter and back buttons do besides their message (an NGUI UIButtonActivate on the same button):
//	the sub selection panel hides while the aquarium shows, and on leaving comes back with the sub chosen there
public class AquariumButtons : MonoBehaviour
{
	public GameObject subSelectionPanel;
	
	void DisplayAquarium ()
	{
		subSelectionPanel.SetActiveRecursively(false);
	}
	
	void LeaveAquarium ()
	{
		subSelectionPanel.SetActiveRecursively(true);
	}
}
