// Stand-in for DOTween (DG.Tweening): tweens advance with the engine's frames on scaled time and end on the exact end value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>
	/// Only three eases exist in this stub; DOTween's Ease has many more.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutExpo }

	public class Tween
	{
		internal object id;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool killed, started;
		internal Action start;
		internal Action<float> apply;

		internal virtual void Goto(float time)
		{
			if (!started) { started = true; if (start != null) start(); }
			float t = duration <= 0f ? 1f : Mathf.Clamp01(time / duration);
			apply(t >= 1f ? 1f : ease == Ease.Linear ? t : ease == Ease.OutQuad ? t * (2f - t) : 1f - (float)Math.Pow(2, -10 * t));
		}

		internal void Finish()
		{
			killed = true;
			if (onComplete != null) onComplete();
		}
	}

	public class Tweener : Tween { }

	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		public Sequence Append(Tween t)
		{
			DOTween.active.Remove(t);
			items.Add(new KeyValuePair<float, Tween>(duration, t));
			duration += t.duration;
			return this;
		}

		public Sequence AppendInterval(float interval) { duration += interval; return this; }

		internal override void Goto(float time)
		{
			foreach (var item in items)
				if (time >= item.Key && !item.Value.killed)
				{
					item.Value.Goto(time - item.Key);
					if (time >= item.Key + item.Value.duration) item.Value.Finish();
				}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> active = new List<Tween>();

		static DOTween()
		{
			EngineLoop.OnTick += Update;
			EngineLoop.OnReset += () => active.Clear();
		}

		static void Update(float dt)
		{
			foreach (var t in active.ToList())
			{
				if (t.killed) continue;
				t.elapsed += dt;
				t.Goto(t.elapsed);
				if (t.elapsed >= t.duration) { active.Remove(t); t.Finish(); }
			}
		}

		internal static T Add<T>(T t, float duration, Action start, Action<float> apply) where T : Tween
		{
			t.duration = duration;
			t.start = start;
			t.apply = apply;
			active.Add(t);
			return t;
		}

		internal static double Lerp(double from, double to, float t) { return t >= 1f ? to : from + (to - from) * t; }

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Add(new Tweener(), duration, null, t => setter((float)Lerp(startValue, endValue, t)));
		}

		public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
		{
			double from = 0;
			return Add(new Tweener(), duration, () => from = getter(), t => setter(Lerp(from, endValue, t)));
		}

		public static Sequence Sequence() { return Add(new Sequence(), 0f, null, null); }

		/// <summary>
		/// Returns nothing and takes no complete flag here, while DOTween's Kill returns how many
		/// tweens it killed and can complete them first.
		/// </summary>
		public static void Kill(object id)
		{
			foreach (var t in active.Where(t => Equals(t.id, id)).ToList()) { active.Remove(t); t.killed = true; }
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			float from = 0;
			return DOTween.Add(new Tweener(), duration, () => from = target.position.y, t =>
			{
				var p = target.position;
				p.y = (float)DOTween.Lerp(from, endValue, t);
				target.position = p;
			});
		}

		/// <summary>Oscillates the scale around its start value and returns to it.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			// elasticity is ignored in this stub; DOTween uses it to set how far the punch swings
			// back past the start value.
			var from = Vector3.zero;
			var tween = DOTween.Add(new Tweener(), duration, () => from = target.localScale, t =>
				target.localScale = t >= 1f ? from : from + punch * (Mathf.Sin(t * vibrato * Mathf.PI) * (1f - t)));
			tween.ease = Ease.Linear;
			return tween;
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			var from = Color.white;
			return DOTween.Add(new Tweener(), duration, () => from = target.color, t => target.color = t >= 1f ? endValue : Color.Lerp(from, endValue, t));
		}
	}
}
