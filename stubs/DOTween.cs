// Stand-in for DOTween (DG.Tweening): a tween applies its end value at once.
using UnityEngine;

namespace DG.Tweening {
	public enum Ease { OutBack, InSine }

	public class Tweener {
		public Tweener SetEase(Ease ease) { return this; }
	}

	public static class ShortcutExtensions {
		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			target.localScale = new Vector3(endValue, endValue, endValue);
			return new Tweener();
		}

		// Tweens end at once here, so there is nothing left to complete.
		public static void DOComplete(this Component target) { }
	}
}
