using UnityEngine;

/// <summary>
/// Sends methodName as a message to its object after a random time between targetTimeMin and
/// targetTimeMax seconds, again and again.
/// </summary>
public class ROCallTimer : MonoBehaviour
{
	public string methodName = "";
	public float targetTimeMin = 3;
	public float targetTimeMax = 6;
	private float timer;
	private float targetTime;

	void Start()
	{
		targetTime = Random.Range(targetTimeMin, targetTimeMax);
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= targetTime)
		{
			timer = 0;
			targetTime = Random.Range(targetTimeMin, targetTimeMax);
			SendMessage(methodName);
		}
	}
}
