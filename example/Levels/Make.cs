using UnityEngine;
using System.Runtime.CompilerServices;

//	Placeholder art for the levels: empty objects carrying only what the scripts read
public static class Make
{
	public static GameObject Object (string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		
		if(parent != null)
		{
			go.transform.parent = parent;
		}
		
		return go;
	}
	
	//	An object that waits, hidden, until a script or a button shows it
	public static GameObject Hidden (string name, Transform parent)
	{
		GameObject go = Object(name, parent);
		go.active = false;
		return go;
	}
	
	public static UILabel Label (Transform parent, string name, string text)
	{
		UILabel label = Object(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}
	
	public static UISprite Sprite (Transform parent, string name)
	{
		return Object(name, parent).AddComponent<UISprite>();
	}
	
	public static UISlider Slider (Transform parent, string name)
	{
		return Object(name, parent).AddComponent<UISlider>();
	}
	
	//	A popup: hidden, with its one line of text
	public static GameObject Popup (string name, string text)
	{
		GameObject popup = Hidden(name, null);
		Label(popup.transform, name + "Text", text);
		return popup;
	}
	
	//	What NGUI's UIButtonActivate is: a button that shows or hides its target
	public static GameObject Button (string name, GameObject target, bool state)
	{
		ButtonActivate button = Object(name, null).AddComponent<ButtonActivate>();
		button.target = target;
		button.state = state;
		return button.gameObject;
	}
	
	//	What NGUI's UIButtonMessage is: a button that sends a method to its target
	public static GameObject MessageButton (string name, Transform parent, GameObject target, string method)
	{
		ButtonMessage button = Object(name, parent).AddComponent<ButtonMessage>();
		button.target = target;
		button.functionName = method;
		return button.gameObject;
	}
	
	//	Plain classes that Unity's serializer makes without calling a constructor (Item, Achievement)
	public static T Serialized<T> ()
	{
		return (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
	}
}
