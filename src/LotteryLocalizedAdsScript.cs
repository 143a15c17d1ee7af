/*
 * Picks an ad sprite each time the object is enabled and routes clicks by that pick. Indices 0–3
 * open external links, and 4 shows the publisher's app list.
 */
using UnityEngine;

public class LotteryLocalizedAdsScript : MonoBehaviour
{
    int index;
    public Sprite[] LocalizedAds;


    void OnEnable()
    {
        if (Application.systemLanguage == SystemLanguage.Polish)
        {
            // Integer Range excludes the upper bound, so with five sprites this yields 0 to 3.
            index = UnityEngine.Random.Range(0, LocalizedAds.Length - 1);
        }
        else
        {
            index = 4;
        }

        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = LocalizedAds[index];

    }

    public void OnClickInAd()
    {
        switch (index)
        {
            case 0:
            case 1:
            case 2:
                Application.OpenURL("http://affiliateempire.net/?a=YOUR_AFFILIATE_ID&c=1796&s1=");
                break;
            case 3:
                Application.OpenURL("http://worldlotteryclub.net/?a=YOUR_AFFILIATE_ID&c=913&s1=");
                break;
            case 4:
                AppsData.ShowPublisherApps();
                break;
            default:
                break;
        }
    }

    public void EnableAds(bool _enable)
    {
        // Re-enabling runs OnEnable again, which picks a new ad.
        gameObject.SetActive(_enable);
    }
}
