using UnityEngine;

public static class Utilities {
	private static float lastRealTime;

	/// <summary>
	/// Real time between the last two UpdateRealTime calls; it still runs while Time.timeScale is zero.
	/// </summary>
	public static float realDeltaTime { get; private set; }

	public static void UpdateRealTime() {
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}

	public static void ClearRealTime() {
		lastRealTime = Time.realtimeSinceStartup;
		realDeltaTime = 0;
	}

	/// <summary>
	/// The angle in degrees, 0 to 360, of the direction from one point to the other.
	/// </summary>
	public static float RotateAngle(Vector2 from, Vector2 to) {
		float angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
		return angle < 0 ? angle + 360 : angle;
	}
}
