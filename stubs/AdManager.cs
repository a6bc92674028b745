// Stand-in for the ad service (not its code): no ad network is here; it prints the ad it is asked to show.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public void ShowBanner()
	{
		Debug.Log("Ad: banner shown");
	}

	public void HideBanner()
	{
		Debug.Log("Ad: banner hidden");
	}

	public void ShowInst(int type, float delaySeconds)
	{
		Debug.Log("Ad: interstitial");
	}

	public void ShowDilaogAd(int rate)
	{
		Debug.Log("Ad: dialog ad");
	}
}
