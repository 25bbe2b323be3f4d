// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's frame loop (EngineHost.OnFrame).
// The start value is read when the tween starts (after its delay); a tween whose target object is
// destroyed is killed silently, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad, InOutCubic, InBack, OutBounce }
	public enum RotateMode { LocalAxisAdd }

	public class Tweener
	{
		static readonly List<Tweener> running = new List<Tweener>();
		static Tweener() { EngineHost.OnFrame += Tick; }

		readonly object target;
		readonly float duration;
		readonly Func<Action<float>> startup; // reads the start value, gives the setter for an eased 0..1
		Action<float> apply;
		float delay, time;
		Ease ease = Ease.OutQuad;
		AnimationCurve curve;
		TweenCallback onStart, onUpdate, onComplete;
		bool started, killed;

		internal Tweener(object target, float duration, Func<Action<float>> startup)
		{
			this.target = target; this.duration = duration; this.startup = startup;
			running.Add(this);
		}

		public Tweener SetEase(Ease e) { ease = e; curve = null; return this; }
		public Tweener SetEase(AnimationCurve c) { curve = c; return this; }
		public Tweener SetDelay(float d) { delay = d; return this; }
		public Tweener OnStart(TweenCallback a) { onStart = a; return this; }
		public Tweener OnUpdate(TweenCallback a) { onUpdate = a; return this; }
		public Tweener OnComplete(TweenCallback a) { onComplete = a; return this; }

		public void Kill(bool complete = false)
		{
			if (killed) return;
			killed = true; running.Remove(this);
		}

		static void Tick()
		{
			foreach (var t in running.ToArray())
			{
				if (t.killed) continue;
				try { t.Advance(Time.deltaTime); }
				catch (Exception e) { t.Kill(); Debug.LogException(e); } // as DOTween's safe mode: log and drop the tween
			}
		}

		void Advance(float dt)
		{
			if (target is UnityEngine.Object o && !o) { Kill(); return; }
			if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
			if (!started) { started = true; apply = startup(); onStart?.Invoke(); }
			time = Math.Min(duration, time + dt);
			float p = duration > 0 ? time / duration : 1f;
			apply(time >= duration ? Eval(1f) : Eval(p));
			onUpdate?.Invoke();
			if (time >= duration) { killed = true; running.Remove(this); onComplete?.Invoke(); }
		}

		float Eval(float t)
		{
			if (curve != null) return curve.Evaluate(t * curve.keys[curve.length - 1].time);
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBounce: return Bounce(t);
				default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
			}
		}

		static float Bounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}
}
