using UnityEngine;

/// <summary>
/// Counts game time from when it is made or restarted.
/// </summary>
public class Timer {

	float interval;
	float start;

	/// <param name="startFinished">Whether the timer starts as if its interval had already passed.</param>
	public Timer(float interval, bool startFinished) {
		this.interval = interval;
		start = startFinished ? Time.time - interval : Time.time;
	}

	public bool IsFinished() {
		return Time.time - start >= interval;
	}

	public float Percent() {
		return Mathf.Clamp01((Time.time - start) / interval);
	}

	public void Restart() {
		start = Time.time;
	}

	public void SetInterval(float interval) {
		this.interval = interval;
	}
}
