/*
 * Fades a group of sprites together: setting alpha writes the value into the colour alpha of each
 * SpriteRenderer found by GetComponentsInChildren, keeping its RGB, then stores it for the getter.
 */
using UnityEngine;

public class CSpriteGroup : MonoBehaviour {

	private float _alpha = 1;
	public float alpha
	{
		get
		{
			return _alpha;
		}
		set
		{
			this.SetGroupAlpha (value);
			_alpha = value;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetGroupAlpha(float ap)
	{
		SpriteRenderer[] spriteRenders = this.GetComponentsInChildren<SpriteRenderer> ();
		foreach (SpriteRenderer sr in spriteRenders) {
			Color color1 = sr.color;
			color1.a = ap;
			sr.color = color1;
		}
	}
}
