using UnityEngine;

/// <summary>
/// The game's sound clips, beside the UI controller.
/// </summary>
public class CAudioManager : MonoBehaviour
{
	public AudioClip spring;
	public AudioClip waterOut;
	public AudioClip rocket;
	public AudioClip relife;
	public AudioClip fallWater;
	public AudioClip lostHelmet;
	public AudioClip forkFall;
	public AudioClip buyDone;
	public AudioClip getGift;
	public AudioClip getHelmet;
	public AudioClip bombEffect;
}
