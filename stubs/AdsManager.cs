// Stand-in for the ad service: it shows no ad and counts the interstitials asked for.
public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public int interstitials;

    public void ShowInterstitial()
    {
        interstitials++;
    }
}
