// Stand-in for the NGUI 3.x widgets, panel, root, camera, tweens and NGUITools that the game's screens use: plain fields holding what the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width;
	public int depth;

	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Vertically }

	public float fillAmount;
	public Flip flip;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}

// The camera that sends the UI events; the game reads it to place UI over the world.
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake()
	{
		currentCamera = GetComponent<Camera>();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { PingPong }

	public Style style;

	public void PlayForward() { }
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public static class NGUITools
{
	public static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}

	// Puts the object and everything below it on the layer.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++)
			SetLayer(go.transform.GetChild(i).gameObject, layer);
	}
}
