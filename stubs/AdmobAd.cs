// Stand-in for the AdMob ad plug-in (an ad service, not rebuilt): it shows nothing.
using UnityEngine;

public class AdmobAd {
	public enum AdLayout { Bottom_Left }
	public enum TagForChildrenDirectedTreatment { Unset }

	static AdmobAd instance;

	public static AdmobAd Instance() {
		if (instance == null) {
			instance = new AdmobAd();
		}
		return instance;
	}

	public void LoadBannerAd(Vector2 size, AdLayout layout, Vector3 offset, bool showImmediately, string[] keywords, TagForChildrenDirectedTreatment tag) {
	}

	public void ShowBannerAd() {
	}

	public void HideBannerAd() {
	}
}
