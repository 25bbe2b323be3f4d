// Stand-in for DOTween (DG.Tweening): DOTween.To/ToAlpha and the shortcut extensions the game calls
// (Transform moves, scale and rotation; fades of tk2d sprites and TextMeshPro texts).
using System;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int end, float duration)
		{
			return new Tweener(null, duration, () => { int s = getter(); return e => setter((int)Math.Round(s + (end - s) * e)); });
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
		{
			return new Tweener(null, duration, () => { Color s = getter(); return e => setter(Lerp(s, end, e)); });
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float end, float duration)
		{
			return Alpha(null, getter, setter, end, duration);
		}

		internal static Tweener Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float end, float duration)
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
		static Tweener V3(Transform t, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
		{
			return new Tweener(t, duration, () => { Vector3 s = get(); return e => set(s + (end - s) * e); });
		}

		public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false)
		{
			return V3(t, () => t.position, x => t.position = x, end, duration);
		}

		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			return V3(t, () => t.localScale, x => t.localScale = x, end, duration);
		}

		public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false)
		{
			return new Tweener(t, duration, () =>
			{
				float s = t.localPosition.x;
				return e => { Vector3 p = t.localPosition; p.x = s + (end - s) * e; t.localPosition = p; };
			});
		}

		public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
		{
			return new Tweener(t, duration, () =>
			{
				float s = t.localPosition.y;
				return e => { Vector3 p = t.localPosition; p.y = s + (end - s) * e; t.localPosition = p; };
			});
		}

		// LocalAxisAdd turns by the given angles about the object's own axes; other modes go to the given euler angles.
		public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
		{
			if (mode == RotateMode.LocalAxisAdd)
				return new Tweener(t, duration, () => { Quaternion s = t.localRotation; return e => t.localRotation = s * Quaternion.Euler(end * e); });
			return V3(t, () => t.eulerAngles, x => t.eulerAngles = x, end, duration);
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
