// Stand-in for NGUI 2's controls (UISlider, UIScrollBar, UICheckbox, UIDraggablePanel): their values and the function
// a slider or checkbox sends; the host's click moves them and sends what a tap or a drag would.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
	public string functionName = "OnSliderChange";
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
	public string functionName = "OnActivate";
}

public class UIDraggablePanel : MonoBehaviour
{
	private Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	// Back to where the panel's content started.
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
	}
}
