using UnityEngine;

public class ROUtility
{
	public enum FacingDirection
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	/// <summary>
	/// The rotation about z that turns the side named by facing from `from` toward `to`.
	/// </summary>
	public static Quaternion FaceObject(Vector2 from, Vector2 to, FacingDirection facing)
	{
		Vector2 dir = to - from;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		if (facing == FacingDirection.UP)
		{
			angle -= 90;
		} else if (facing == FacingDirection.DOWN)
		{
			angle += 90;
		} else if (facing == FacingDirection.LEFT)
		{
			angle += 180;
		}
		return Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
