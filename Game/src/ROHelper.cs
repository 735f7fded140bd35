using System;
using System.Collections.Generic;
using UnityEngine;
using Lean;

/// <summary>
/// Helpers for the view, placement, lists, time and language. The scene's instance holds the GUI
/// camera and the Chinese UI font.
/// </summary>
public class ROHelper : MonoBehaviour
{
	private static ROHelper instance;
	public Camera guiLayerCamera;
	public Font p_uifont_cn;

	void Awake()
	{
		instance = this;
	}

	public static ROHelper getInstance()
	{
		return instance;
	}

	public Camera GetGUILayerCamera()
	{
		return guiLayerCamera;
	}

	/// <summary>
	/// The world bounds of a camera's view; null means Camera.main.
	/// </summary>
	public static Bounds ViewPortInCamWorldBounds(Camera cam)
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		Vector3 min = cam.ViewportToWorldPoint(new Vector3(0, 0, 0));
		Vector3 max = cam.ViewportToWorldPoint(new Vector3(1, 1, 0));
		return new Bounds((min + max) / 2f, max - min);
	}

	public static Vector3 ViewPortToWorldPosInCam(float x, float y)
	{
		Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(x, y, 0));
		pos.z = 0;
		return pos;
	}

	/// <summary>
	/// The same items in random order.
	/// </summary>
	public static List<T> Shuffle<T>(List<T> list)
	{
		List<T> result = new List<T>(list);
		for (int i = result.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T item = result[i];
			result[i] = result[j];
			result[j] = item;
		}
		return result;
	}

	/// <summary>
	/// Moves the collider's object so that the point of its bounds at anchor (0 to 1 from min to max)
	/// lands on position. For example anchor (0, 0) puts the bottom left corner there.
	/// </summary>
	public static void Set2DWorldPositionByCollider2DWithAnchor(Collider2D collider, Vector2 position, Vector2 anchor)
	{
		Bounds bounds = collider.bounds;
		Vector2 point = bounds.min + Vector3.Scale(bounds.size, anchor);
		collider.transform.position += (Vector3)(position - point);
	}

	public static void SetTransformPositionY(Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}

	/// <summary>
	/// Below 1 on screens wider than 0.56 (width over height), as CShopPage.Start shrinks its panel.
	/// </summary>
	private static float ScreenRatioScale()
	{
		float screenRate = (float)Screen.width / (float)Screen.height;
		float neededMinRate = 0.56f;
		return screenRate > neededMinRate ? neededMinRate / screenRate : 1f;
	}

	public static void ScaleByScreenRatio(Transform t)
	{
		float scaleRate = ScreenRatioScale();
		if (scaleRate < 1f)
		{
			t.localScale = new Vector3(scaleRate, scaleRate, 1);
		}
	}

	public static void PlaceByScreenRatio(RectTransform rt)
	{
		rt.anchoredPosition = rt.anchoredPosition * ScreenRatioScale();
	}

	/// <summary>
	/// Now, in whole Unix seconds.
	/// </summary>
	public static int MyTime()
	{
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	public static bool isEnglish()
	{
		return LeanLocalization.Instance.CurrentLanguage == "English";
	}
}
