using UnityEngine;

//	What NGUI's UIButtonMessage does on a button: a tap sends its function to the target
public class ButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	
	void OnClick ()
	{
		target.SendMessage(functionName);
	}
}
