// Stand-in for DOTween: a tween moves its value from the current one to the end over its duration as
// frames run (eased), then calls OnComplete and is killed; a killed tween or one whose target is
// destroyed stops.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InExpo, OutExpo, OutQuint, InOutBack }

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		/// <summary>
		/// Starts as Linear, the enum's first value, where DOTween's default ease is OutQuad; only
		/// these five eases exist here.
		/// </summary>
		internal Ease ease;
		internal Action<float> setter;
		internal TweenCallback onComplete, onKill;
		bool complete, killed;

		internal Tween(UnityEngine.Object target, float duration, Action<float> setter)
		{
			this.target = target;
			this.duration = duration;
			this.setter = setter;
			EngineHost.FrameTick += Step;
		}

		void Step()
		{
			if (killed) return;
			if (target == null) { Kill(); return; }
			elapsed += Time.deltaTime;
			float p = duration > 0 ? Mathf.Min(1f, elapsed / duration) : 1f;
			setter(Eval(p));
			if (p < 1f) return;
			complete = true;
			if (onComplete != null) onComplete();
			Kill();
		}

		float Eval(float t)
		{
			switch (ease)
			{
				case Ease.InExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
				case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
				case Ease.InOutBack:
					const float s = 1.70158f * 1.525f;
					float u = 2 * t;
					if (u < 1) return 0.5f * u * u * ((s + 1) * u - s);
					u -= 2;
					return 0.5f * (u * u * ((s + 1) * u + s) + 2);
			}
			return t;
		}

		public bool IsPlaying() { return !killed && !complete; }
		public bool IsComplete() { return complete; }

		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && !this.complete && target != null)
			{
				setter(Eval(1f));
				this.complete = true;
				if (onComplete != null) onComplete();
			}
			killed = true;
			EngineHost.FrameTick -= Step;
			if (onKill != null) onKill();
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(UnityEngine.Object target, float duration, Action<float> setter) : base(target, duration, setter) { }
		public Tweener SetEase(Ease e) { ease = e; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener OnKill(TweenCallback action) { onKill = action; return this; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			Vector3 from = t.localScale;
			return new Tweener(t, duration, p => t.localScale = from + (end - from) * p);
		}

		public static Tweener DOScale(this Transform t, float end, float duration)
		{
			return t.DOScale(new Vector3(end, end, end), duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration)
		{
			float from = t.anchoredPosition.x;
			return new Tweener(t, duration, p => { Vector2 a = t.anchoredPosition; a.x = from + (end - from) * p; t.anchoredPosition = a; });
		}

		// Takes the shortest way round on each axis.
		public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration)
		{
			Vector3 from = t.localEulerAngles;
			Vector3 d = new Vector3(Shortest(end.x - from.x), Shortest(end.y - from.y), Shortest(end.z - from.z));
			return new Tweener(t, duration, p => t.localEulerAngles = from + d * p);
		}

		static float Shortest(float a) { return ((a % 360f) + 540f) % 360f - 180f; }
	}
}
