using UnityEngine;

/// <summary>
/// Moves a platform to and fro along a short path: from where it starts to path away from there and
/// back, at speed units a second.
/// </summary>
public class PathFollow : MonoBehaviour
{
	public Vector3 path = new Vector3(0, 0.6f, 0);
	public float speed = 0.5f;
	private Vector3 start;
	private float travelled;

	void Start()
	{
		start = transform.localPosition;
	}

	void FixedUpdate()
	{
		travelled += speed * Time.deltaTime;
		transform.localPosition = start + path.normalized * Mathf.PingPong(travelled, path.magnitude);
	}
}
