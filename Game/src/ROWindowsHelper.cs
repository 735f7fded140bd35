using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pops the loading and confirm windows and closes menus.
/// </summary>
public class ROWindowsHelper : MonoBehaviour
{
	private static ROWindowsHelper instance;
	public Transform loadingWindowPrefab;
	public Transform confirmWindowPrefab;
	private Transform confirmWindow;
	private Action<bool> confirmCallback;

	void Awake()
	{
		instance = this;
	}

	public static ROWindowsHelper getInstance()
	{
		return instance;
	}

	/// <summary>
	/// A loading window is a black layer with its text.
	/// </summary>
	public Transform PopLoadingWindow(string text)
	{
		Transform window = Instantiate(loadingWindowPrefab) as Transform;
		window.FindChild("Text").GetComponent<Text>().text = text;
		return window;
	}

	public void PopConfirmWindow(string title, string message, bool flag, Action<bool> callback)
	{
		confirmWindow = Instantiate(confirmWindowPrefab) as Transform;
		confirmWindow.FindChild("Title").GetComponent<Text>().text = title;
		confirmWindow.FindChild("Message").GetComponent<Text>().text = message;
		confirmCallback = callback;
	}

	/// <summary>
	/// The confirm window's button: closes the window and calls its callback with true.
	/// </summary>
	public void ConfirmButtonTapped()
	{
		Destroy(confirmWindow.gameObject);
		Action<bool> callback = confirmCallback;
		confirmCallback = null;
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Closes a menu at once. A menu that still lies on its own black layer loses the layer first, so
	/// that it can finish what it shows; a menu without one is removed.
	/// </summary>
	public void DismissMenuAndLayBlackLayerNoAnimation(Transform menu, bool flag)
	{
		Transform blackLayer = menu.FindChild("BlackLayer");
		if (blackLayer != null)
		{
			Destroy(blackLayer.gameObject);
		}
		else
		{
			Destroy(menu.gameObject);
		}
	}
}
