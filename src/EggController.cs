using UnityEngine;

/// <summary>
/// The egg: every tap takes DeductClickCount clicks, and the egg crashes when none are left. Ad
/// rewards and offer-wall credits take clicks too.
/// </summary>
public class EggController : MonoBehaviour
{
    public const int PERIODICAL_VIDEO_REWARD = 100;

    public int DeductClickCount = 1;

    public CounterController _counterController;

    void OnEnable()
    {
        AdsController.videoViewed += AdsController_videoViewed;
        AdsController.offersComplete += AdsController_offersComplete;
    }

    void OnDisable()
    {
        AdsController.videoViewed -= AdsController_videoViewed;
        AdsController.offersComplete -= AdsController_offersComplete;
    }

    public void click()
    {
        // A broken egg takes no more taps.
        if (Account.Instance.getClickLeft() == 0)
        {
            return;
        }

        int left = Account.Instance.deductClick(DeductClickCount);
        _counterController.setCount(left, false);
        AudioManager.Instance.playClickNormal();

        if (left == 0)
        {
            crash();
        }
    }

    private void crash()
    {
        AudioManager.Instance.playCrashFinal();

        int crashed = EncryptedPlayerPrefs.GetInt(RootController.TAG_CRASHED_EGG, 0) + 1;
        EncryptedPlayerPrefs.SetInt(RootController.TAG_CRASHED_EGG, crashed);
        Analytics.Instance.eggBreak(crashed, "Visa");
    }

    public void rateUsComplete()
    {
        AudioManager.Instance.playTaskComplete();
    }

    /// <summary>
    /// Only a completed view grants its reward; a doubling video grants it twice over.
    /// </summary>
    private void AdsController_videoViewed(AdsController.CallPoint point, int reward, bool completed)
    {
        if (completed)
        {
            int clicks = point == AdsController.CallPoint.Doubling ? reward * 2 : reward;
            _counterController.setCount(Account.Instance.deductClick(clicks), true);
        }
    }

    private void AdsController_offersComplete(AdsController.AdType type, int amount)
    {
        _counterController.setCount(Account.Instance.deductClick(amount), true);
    }
}
