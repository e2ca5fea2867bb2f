using UnityEngine;

//	What NGUI's UIButtonActivate does on a button: a tap shows or hides its target
public class ButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;
	
	void OnClick ()
	{
		target.SetActiveRecursively(state);
	}
}
