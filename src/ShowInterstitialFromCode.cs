/*
 * Exposes Go, which asks the shared AdManager to show an ad.
 */
using UnityEngine;

public class ShowInterstitialFromCode : MonoBehaviour {

	public void Go() {
		AdManager.Instance.ShowAD();
	}
}
