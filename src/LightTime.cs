/*
 * Light and time of day, on the cameras. SetLight gives the level's light (GB.Light: 0 dark, 1 full);
 * SetTime, from a weather switch, a time of day as a fraction of the day (0.5 is noon), which then runs
 * on by GB.speed_time thousandths of a day a second. light_now is the light applied: the level's light,
 * dimmed by the night once a time of day is set (full at noon, none at midnight).
 */
using UnityEngine;

public class LightTime : MonoBehaviour {

	public float light_level = 1f;
	// -1: no time of day set, the light stays as the level gives it
	public float time_day = -1f;
	public float light_now = 1f;

	void SetLight(float l)
	{
		light_level = l;
		Apply();
	}

	void SetTime(float t)
	{
		time_day = t;
		Apply();
	}

	void Update () {
		if (time_day >= 0 && GB.speed_time != 0) {
			time_day = (time_day + GB.speed_time * 0.001f * Time.deltaTime) % 1f;
			if (time_day < 0) { time_day += 1f; }
			Apply();
		}
	}

	void Apply()
	{
		light_now = light_level;
		if (time_day >= 0) {
			light_now = light_level * (1 - Mathf.Cos(time_day * 2 * Mathf.PI)) / 2;
		}
	}
}
