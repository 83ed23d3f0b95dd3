/*
 * Flickers a set of CasinoLamps from FixedUpdate according to AnimationType. HALF_NORMAL
 * alternates even and odd lamps every 0.5 s, FULL_FAST toggles all lamps together every 0.25 s,
 * and NONE stops toggling, leaving the lamps as they were.
 */
using UnityEngine;

public class CasinoLampsController : MonoBehaviour
{
	public enum FlickeringType
	{
		NONE = 0,
		HALF_NORMAL,
		FULL_FAST
	}

	public CasinoLamp[] lamps;
	private float lastTimeFlicker = 0f;

	private float _FLICKER_TIME_NORM = 0.5f;
	private float _FLICKER_TIME_FAST = 0.25f;
	private bool _isAnimate = false;
	private bool _lastLampState = false;
	private FlickeringType _animationType;

	void FixedUpdate()
	{
		if (_animationType != FlickeringType.NONE) 
		{
			if (_animationType == FlickeringType.HALF_NORMAL) 
			{
				// The interval is checked on each fixed step, so a toggle lands on the first step
				// after more than 0.5 s has passed since the last one.
				if (Time.time - lastTimeFlicker > _FLICKER_TIME_NORM) 
				{
					SwitchHalfLamps(!_lastLampState); 
				}

			} 
			else if (_animationType == FlickeringType.FULL_FAST) 
			{
				if (Time.time - lastTimeFlicker > _FLICKER_TIME_FAST) 
				{
					SwitchAllLamps(!_lastLampState);
				}
			}
		}
	}

	public FlickeringType AnimationType
	{
		get{ return _animationType; }
		set{ _animationType = value; }
	}

	private void SwitchAllLamps(bool lit)
	{
		_lastLampState = lit;
		lastTimeFlicker = Time.time;

		foreach (CasinoLamp currLamp in lamps) 
		{
			currLamp.enabled = lit;
		}
	}

	private void SwitchHalfLamps(bool lit)
	{
		_lastLampState = lit;
		lastTimeFlicker = Time.time;

		for (int count = 0; count < lamps.Length; count++)
		{
			// Even-indexed lamps take lit and odd ones the opposite, so with lit true, lamps 0 and
			// 2 glow while 1 and 3 go dark.
			if (count % 2 == 0)	lamps [count].enabled = lit;
			else lamps [count].enabled = !lit;
		}
	}
}
