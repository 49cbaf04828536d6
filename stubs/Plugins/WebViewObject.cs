// Stand-in for the unity-webview plugin (WebViewObject, used here through a singleton). No page is shown:
// it records the last url loaded, whether it is visible and its top margin.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static WebViewObject instance;
	public string url;
	public bool visible;
	public int marginTop;

	// Made on first use, on its own object kept across scene loads.
	public static WebViewObject Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("WebViewObject");
				DontDestroyOnLoad (go);
				instance = go.AddComponent<WebViewObject> ();
			}
			return instance;
		}
	}

	public void Init (Action<bool> cb)
	{
	}

	public void LoadURL (string url)
	{
		this.url = url;
	}

	public void SetVisibleWithMargins (int left, int top, int right, int bottom)
	{
		marginTop = top;
		visible = true;
	}

	public void SetInvisible ()
	{
		visible = false;
	}
}
