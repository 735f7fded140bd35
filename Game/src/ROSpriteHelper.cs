using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cycles its SpriteRenderer through sprites, one every interval seconds.
/// </summary>
public class ROSpriteHelper : MonoBehaviour
{
	public List<Sprite> sprites = new List<Sprite>();
	public float interval = 0.2f;
	private float timer;
	private int index;

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= interval && sprites.Count > 0)
		{
			timer = 0;
			index = (index + 1) % sprites.Count;
			GetComponent<SpriteRenderer>().sprite = sprites[index];
		}
	}

	/// <summary>
	/// Puts back the first sprite, so that a style swap finds it among the original sprites.
	/// </summary>
	public void StartReplace()
	{
		index = 0;
		if (sprites.Count > 0)
		{
			GetComponent<SpriteRenderer>().sprite = sprites[0];
		}
	}
}
