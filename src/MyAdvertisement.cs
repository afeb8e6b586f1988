/*
 * Full-screen ads. ShowFullNormal shows the loaded one, if any, and loads the next.
 */
using GoogleMobileAds.Api;

public class MyAdvertisement
{
	private const string fullNormalUnitId = "full-normal";

	public static InterstitialAd interstitial;

	public static void ShowFullNormal()
	{
		if(interstitial == null)
		{
			interstitial = new InterstitialAd(fullNormalUnitId);
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}
	}
}
