using UnityEngine;

/// <summary>
/// Shows the ad banner on AdsShow and hides it on AdsHide. The ad network itself is not part of the
/// game: the banner is a plain scene object.
/// </summary>
public class AdsController : MonoBehaviour
{
    public GameObject banner;

    void Awake()
    {
        NotificationCenter.AddListener(HandleAdsShow, NotificationType.AdsShow);
        NotificationCenter.AddListener(HandleAdsHide, NotificationType.AdsHide);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandleAdsShow, NotificationType.AdsShow);
        NotificationCenter.RemoveListener(HandleAdsHide, NotificationType.AdsHide);
    }

    void HandleAdsShow(Notification note)
    {
        banner.SetActive(true);
    }

    void HandleAdsHide(Notification note)
    {
        banner.SetActive(false);
    }
}
