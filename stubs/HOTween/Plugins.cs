// Stand-in for the HOTween tween library: ease curves and the interpolation of the value types it tweens.
using System;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	internal static class Easing
	{
		const float BackOvershoot = 1.70158f;

		/// <summary>
		/// Eased position (0 at the start, 1 at the end, beyond for overshooting eases) at time fraction pT.
		/// </summary>
		public static float Ease(EaseType pEase, float pT)
		{
			switch (pEase)
			{
				case EaseType.EaseInOutQuad:
					return pT < 0.5f ? 2f * pT * pT : -1f + (4f - 2f * pT) * pT;
				case EaseType.EaseInBack:
					return pT * pT * ((BackOvershoot + 1f) * pT - BackOvershoot);
				case EaseType.EaseOutBack:
					float q = pT - 1f;
					return q * q * ((BackOvershoot + 1f) * q + BackOvershoot) + 1f;
				case EaseType.EaseInOutCirc:
					if (pT < 0.5f)
						return (1f - (float)Math.Sqrt(1f - 4f * pT * pT)) / 2f;
					float r = 2f * pT - 2f;
					return ((float)Math.Sqrt(1f - r * r) + 1f) / 2f;
				case EaseType.EaseInExpo:
					return pT <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (pT - 1.0));
				default:
					return -pT * (pT - 2f);
			}
		}
	}

	internal static class Interpolate
	{
		static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		/// <summary>
		/// The value at position pT between pStart and pEnd (not clamped, so eases may overshoot).
		/// </summary>
		public static object Value(object pStart, object pEnd, float pT)
		{
			if (pEnd is float)
				return Lerp(Convert.ToSingle(pStart), (float)pEnd, pT);
			if (pEnd is Vector3)
			{
				Vector3 a = (Vector3)pStart, b = (Vector3)pEnd;
				return new Vector3(Lerp(a.x, b.x, pT), Lerp(a.y, b.y, pT), Lerp(a.z, b.z, pT));
			}
			if (pEnd is Vector2)
			{
				Vector2 a = (Vector2)pStart, b = (Vector2)pEnd;
				return new Vector2(Lerp(a.x, b.x, pT), Lerp(a.y, b.y, pT));
			}
			if (pEnd is Color)
			{
				Color a = (Color)pStart, b = (Color)pEnd;
				return new Color(Lerp(a.r, b.r, pT), Lerp(a.g, b.g, pT), Lerp(a.b, b.b, pT), Lerp(a.a, b.a, pT));
			}
			if (pEnd is Quaternion)
			{
				Quaternion a = (Quaternion)pStart, b = (Quaternion)pEnd;
				// The shorter way round, then normalised.
				float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
				float x = Lerp(a.x, sign * b.x, pT), y = Lerp(a.y, sign * b.y, pT);
				float z = Lerp(a.z, sign * b.z, pT), w = Lerp(a.w, sign * b.w, pT);
				float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
				return length > 0f ? new Quaternion(x / length, y / length, z / length, w / length) : b;
			}
			if (pEnd is Rect)
			{
				Rect a = (Rect)pStart, b = (Rect)pEnd;
				return new Rect(Lerp(a.x, b.x, pT), Lerp(a.y, b.y, pT), Lerp(a.width, b.width, pT), Lerp(a.height, b.height, pT));
			}
			throw new ArgumentException("HOTween: cannot tween a value of type " + pEnd.GetType().Name);
		}
	}
}
