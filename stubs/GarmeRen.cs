// Plain stand-in for the GarmeRen cross-promotion ad service: it logs what it is asked to do.
using UnityEngine;

namespace GarmeRen {
	public class CrossPromotionManager_new {
		public static readonly CrossPromotionManager_new Instance = new CrossPromotionManager_new();

		public void SetNewIntersitial(CrossIntersitial intersitial, bool isForce) {
			Debug.Log("[CrossPromotion] interstitial set on " + intersitial.gameObject.name);
		}
	}

	public class CrossIntersitial : MonoBehaviour {
		public void ShowIntersitial() { Debug.Log("[CrossPromotion] interstitial shown"); }
	}
}
