// Stand-in for NGUI 2's controls (UISlider, UIScrollBar, UICheckbox, UIDraggablePanel): their values only;
// the host's click sends what a tap or a drag would.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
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
