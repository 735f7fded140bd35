using UnityEngine;

public class ROUtility
{
	public enum FacingDirection
	{
		RIGHT
	}

	/// <summary>
	/// The rotation about z that turns the side named by facing (the right) from `from` toward `to`.
	/// </summary>
	public static Quaternion FaceObject(Vector2 from, Vector2 to, FacingDirection facing)
	{
		Vector2 dir = to - from;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		return Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
