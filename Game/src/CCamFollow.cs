using UnityEngine;

/// <summary>
/// Keeps the camera at its target's height with the offset it had at the start. With hasLowestPoint
/// it never moves down.
/// </summary>
public class CCamFollow : MonoBehaviour
{
	public Transform target;
	public bool hasLowestPoint = true;
	private float offsetY;

	void Start()
	{
		offsetY = transform.position.y - target.position.y;
	}

	void LateUpdate()
	{
		Vector3 pos = transform.position;
		float y = target.position.y + offsetY;
		if (!hasLowestPoint || y > pos.y)
		{
			pos.y = y;
			transform.position = pos;
		}
	}
}
