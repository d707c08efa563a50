// Part of the Unity engine stand-in.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		/// <summary>
		/// Unlike Unity, whose keys property gives and takes copies, this field is the curve's own
		/// array; Evaluate sorts it in place when keys are out of time order.
		/// </summary>
		public Keyframe[] keys;

		public AnimationCurve()
		{
			this.keys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		// Clamped at the ends; between two keys a cubic Hermite spline over the keys' tangents,
		// and a step when either tangent is infinite.
		public float Evaluate(float time)
		{
			Keyframe[] k = this.keys;
			if (k == null || k.Length == 0)
			{
				return 0f;
			}
			for (int i = 1; i < k.Length; i++)
			{
				if (k[i].time < k[i - 1].time)
				{
					Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
					break;
				}
			}
			if (k.Length == 1 || time <= k[0].time)
			{
				return k[0].value;
			}
			int last = k.Length - 1;
			if (time >= k[last].time)
			{
				return k[last].value;
			}
			int n = 1;
			while (k[n].time < time)
			{
				n++;
			}
			Keyframe k0 = k[n - 1];
			Keyframe k1 = k[n];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			float a = 2f * t3 - 3f * t2 + 1f;
			float b = t3 - 2f * t2 + t;
			float c = t3 - t2;
			float d = -2f * t3 + 3f * t2;
			return a * k0.value + b * m0 + c * m1 + d * k1.value;
		}
	}
}
