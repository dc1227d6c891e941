// A small working replacement of DOTween (DG.Tweening): float and Color tweens with their ease curves,
// delay, unscaled time and callbacks, and the shortcuts the game calls. Tweens advance in the host's loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
	public delegate void TweenCallback();
	/// <summary>
	/// Only six ease values exist here; DOTween itself has many more, such as InQuad or OutBounce,
	/// and any value not handled below is eased as OutQuad.
	/// </summary>
	public enum Ease { Unset, Linear, InOutSine, OutQuad, InBack, OutBack }

	public class Tween
	{
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, started, killed;
		internal Action begin;
		internal Action<float> apply;
		internal TweenCallback onStart, onUpdate, onComplete, onStepComplete;
		public Tween SetEase(Ease e) { ease = e; return this; }
		public Tween SetDelay(float seconds) { delay = seconds; return this; }
		public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
		public Tween OnStart(TweenCallback c) { onStart = c; return this; }
		public Tween OnUpdate(TweenCallback c) { onUpdate = c; return this; }
		public Tween OnComplete(TweenCallback c) { onComplete = c; return this; }
		public Tween OnStepComplete(TweenCallback c) { onStepComplete = c; return this; }

		internal void Step()
		{
			float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; }
			if (!started) { started = true; begin(); onStart?.Invoke(); }
			elapsed += dt;
			float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
			apply(Evaluate(t));
			onUpdate?.Invoke();
			if (t < 1) return;
			killed = true;
			onStepComplete?.Invoke();
			onComplete?.Invoke();
		}

		float Evaluate(float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				default: return -t * (t - 2);
			}
		}
	}

	/// <summary>
	/// This has no Kill, Sequence or loop calls; a tween is dropped only when it completes or when
	/// Tick is called with killAll.
	/// </summary>
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
			=> Add(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
		public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
			=> Add(getter, setter, endValue, duration, Color.LerpUnclamped);

		internal static Tween Add<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T from = default;
			var tween = new Tween { duration = duration, begin = () => from = getter(), apply = e => setter(lerp(from, endValue, e)) };
			tweens.Add(tween);
			return tween;
		}

		/// <summary>Advances every tween one frame; killAll drops them all (a scene change).</summary>
		internal static void Tick(bool killAll = false)
		{
			if (killAll) tweens.Clear();
			foreach (var t in tweens.ToList()) if (!t.killed) t.Step();
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
			=> DOTween.To(() => target.color, c => target.color = c, endValue, duration);
		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
			=> DOTween.Add(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
		public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
			=> DOTween.To(() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
		public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration)
			=> DOTween.To(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
		public static Tween DOFade(this Text target, float endValue, float duration)
			=> DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
	}
}
