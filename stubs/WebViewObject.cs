// Stand-in for the web view plugin (there is no native web view here): it keeps the page's url, its
// margins and whether it is visible.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visible;
	public int[] margins;
	Action<string> callback;

	public void Init(Action<string> callback) { this.callback = callback; }
	public void SetMargins(int left, int top, int right, int bottom) { margins = new[] { left, top, right, bottom }; }
	public void LoadURL(string url) { this.url = url; }
	public void SetVisibility(bool visible) { this.visible = visible; }
}
