// Stand-in for NGUI 2's widgets (UIWidget, UILabel, UISprite, UIFilledSprite, UITexture): their state, nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public Transform cachedTransform
	{
		get { return transform; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIFilledSprite : UISprite
{
	[SerializeField]
	private float mFillAmount = 1f;

	// Kept between 0 and 1, as NGUI does
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
}
