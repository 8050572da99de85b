// Stand-in for DOTween (DG.Tweening), which no registry serves: DOLocalMove over the frames and its OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal Transform target;
		internal Vector3 from, to;
		internal float duration, elapsed;
		internal TweenCallback onComplete;

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}
	}

	public static class DOTween
	{
		static List<Tween> tweens = new List<Tween>();

		public static int TotalPlayingTweens() => tweens.Count;

		internal static Tween Play(Tween t)
		{
			tweens.Add(t);
			return t;
		}

		internal static void Advance(float deltaTime)
		{
			foreach (Tween t in tweens.ToList())
			{
				if (t.target == null)
				{
					tweens.Remove(t);
					continue;
				}
				t.elapsed += deltaTime;
				float k = Math.Min(1, t.elapsed / t.duration);
				// Moves the target linearly, unlike DOTween, whose default ease is OutQuad.
				t.target.localPosition = t.from + (t.to - t.from) * k;
				if (k < 1)
					continue;
				tweens.Remove(t);
				t.onComplete?.Invoke();
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOLocalMove(this Transform target, Vector3 to, float duration) => DOTween.Play(new Tween { target = target, from = target.localPosition, to = to, duration = duration });
	}
}
