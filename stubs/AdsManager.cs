// Stand-in for the ad service (banners and interstitials), which can't be had here: it keeps
// whether each banner shows and counts the interstitials shown.
public class AdsManager 
{
	public static AdsManager Instance = new AdsManager ();
	public bool banner, banner1;
	public int interstitials;

	public void showBanner () { banner = true; }
	public void showBanner1 () { banner1 = true; }
	public void hideBanner () { banner = false; }
	public void hideBanner1 () { banner1 = false; }
	public void AdmobUnity () { interstitials++; }
}
