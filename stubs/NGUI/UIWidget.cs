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
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}
