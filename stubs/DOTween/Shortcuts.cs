// Stand-in for DOTween (DG.Tweening): DOTween.To/ToAlpha and the shortcut extensions the game calls
// (Transform moves, scale and rotation; fades of tk2d sprites and TextMeshPro texts).
using System;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(Func<int> getter, Action<int> setter, int end, float duration)
		{
			return new Tweener(null, duration, () => { int s = getter(); return e => setter((int)Math.Round(s + (end - s) * e)); });
		}

		public static Tweener To(Func<Color> getter, Action<Color> setter, Color end, float duration)
		{
			return new Tweener(null, duration, () => { Color s = getter(); return e => setter(Lerp(s, end, e)); });
		}

		public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float end, float duration)
		{
			return Alpha(null, getter, setter, end, duration);
		}

		internal static Tweener Alpha(object target, Func<Color> getter, Action<Color> setter, float end, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float s = getter().a;
				return e => { Color c = getter(); c.a = s + (end - s) * e; setter(c); };
			});
		}

		static Color Lerp(Color a, Color b, float e)
		{
			return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener V3(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return new Tweener(t, duration, () => { Vector3 s = get(); return e => set(s + (end - s) * e); });
		}

		public static Tweener DOMove(this Transform t, Vector3 end, float duration)
		{
			return V3(t, () => t.position, x => t.position = x, end, duration);
		}

		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			return V3(t, () => t.localScale, x => t.localScale = x, end, duration);
		}

		public static Tweener DOLocalMoveX(this Transform t, float end, float duration) { return LocalMove(t, true, end, duration); }

		/// <summary>
		/// snapping is ignored here, so the Y value is never rounded, unlike DOTween, which snaps
		/// tweened values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) { return LocalMove(t, false, end, duration); }

		static Tweener LocalMove(Transform t, bool x, float end, float duration)
		{
			return new Tweener(t, duration, () =>
			{
				float s = x ? t.localPosition.x : t.localPosition.y;
				return e => { Vector3 p = t.localPosition; float v = s + (end - s) * e; if (x) p.x = v; else p.y = v; t.localPosition = p; };
			});
		}

		// LocalAxisAdd (the only mode used): turns by the given angles about the object's own axes.
		public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode)
		{
			return new Tweener(t, duration, () => { Quaternion s = t.localRotation; return e => t.localRotation = s * Quaternion.Euler(end * e); });
		}

		public static Tweener DOFade(this tk2dBaseSprite s, float end, float duration)
		{
			return DOTween.Alpha(s, () => s.color, x => s.color = x, end, duration);
		}

		public static Tweener DOFade(this TextMeshPro tm, float end, float duration)
		{
			return DOTween.Alpha(tm, () => tm.color, x => tm.color = x, end, duration);
		}
	}
}
