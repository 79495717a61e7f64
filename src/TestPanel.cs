/*
 * Debug panel with tools for testing ads, rewards and the click counter. Awake keeps a single
 * instance and takes the log Text from logWindow. Its public methods are wired to UI controls.
 * They switch ad providers on and off, show the doubling reward alert, and force a video or
 * interstitial. They also slide the panel to show or hide its log, append ad keys to the log and
 * set the egg's deduction count.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPanel : MonoBehaviour
{
    public GameObject logWindow;
    public GameObject logShow;
    public GameObject logHide;
    bool move;
    public Text debugText;
    public Text klicks;
    public CounterController _counterController;

    private EggController eggController = new EggController();

    private static TestPanel _instance = null;
    public static TestPanel Instance { get { return _instance; } }

    void Awake()
    {
        // A second instance destroys its whole GameObject, not just this component, and returns
        // before _instance is overwritten.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        // debugText is replaced by the first Text found on logWindow or its children, so any value
        // set in the Inspector is ignored.
        debugText = logWindow.GetComponentInChildren<Text>();
    }

    #region Testing Functions
    /// <summary>
    /// Each provider case toggles a flag on AdsController and shows the new state in a toast. In a
    /// debug build, a cleared flag becomes true and "Offline" is shown; in every other case the
    /// flag is cleared and "Online" is shown, so outside debug builds each call clears it. Unknown
    /// names do nothing.
    /// </summary>
    public void SwitchProviders(string provider)
    {
        switch(provider)
        {
            case "AdColony":

                Debug.Log("adcolony");

                if (Debug.isDebugBuild && !AdsController.Instance.AdColonyFlag)
                {
                    AdsController.Instance.AdColonyFlag = true;
                    Toast.Instance.Show("AdColony Offline");
                }
                else
                {
                    Toast.Instance.Show("AdColony Online");
                    AdsController.Instance.AdColonyFlag = false;
                }
                break;

            case "Appnext":
                Debug.Log("Appnext");

                if (Debug.isDebugBuild && !AdsController.Instance.AppnextFlag)
                {
                    AdsController.Instance.AppnextFlag = true;
                    Toast.Instance.Show("Appnext Offline");
                }
                else
                {
                    Toast.Instance.Show("Appnext Online");
                    AdsController.Instance.AppnextFlag = false;
                }
                break;

            case "Fyber":

                Debug.Log("Fyber");

                if (Debug.isDebugBuild && !AdsController.Instance.FyberFlag)
                {
                    AdsController.Instance.FyberFlag = true;
                    Toast.Instance.Show("Fyber Offline");
                }
                else
                {
                    Toast.Instance.Show("Fyber Online");
                    AdsController.Instance.FyberFlag = false;
                }
                break;

            case "Vungle":

                Debug.Log("Vungle");

                if (Debug.isDebugBuild && !AdsController.Instance.VungleFlag)
                {
                    AdsController.Instance.VungleFlag = true;
                    Toast.Instance.Show("Vungle Offline");
                }
                else
                {
                    Toast.Instance.Show("Vungle Online");
                    AdsController.Instance.VungleFlag = false;
                }
                break;
		}
	}

    /// <summary>
    /// The first delegate grants the clicks directly: it records the doubling as unused, logs a
    /// video event with no provider, and sets the counter from Account.deductClick(clicks). The
    /// second delegate records the doubling as used and plays a video ad for the same number of
    /// clicks.
    /// </summary>
    private void DoublingMethod(AdsController.AdType type, int clicks)
    {
        AlertsController.Instance.showRewardAlert(
            type,
            clicks,
            delegate
            {
                Analytics.Instance.doublingUsed(Analytics.AnalyticsValue.False);
                Analytics.Instance.addVideoEvent(AdsController.CallPoint.Doubling, AdsController.AdProviders.None);
                Toast.Instance.Show("You've got " + clicks + " clicks!");
                _counterController.setCount(
                           Account.Instance.deductClick(clicks),
                           true);
            },
            delegate
            {
                Analytics.Instance.doublingUsed(Analytics.AnalyticsValue.True);
                AdsController.Instance.PlayVideoAd(AdsController.CallPoint.Doubling, clicks);
            });
    }

    public void RunDoubling()
    {
        DoublingMethod(AdsController.AdType.VideoDoubleReward, 100);
    }

    public void runAdColony()
    {
    }

    public void runVungle()
    {
        // A false return from runVungle shows a "No Available" toast.
        if (!AdsController.Instance.runVungle(AdsController.CallPoint.Ribbon, 100))
        {
            Toast.Instance.Show("No Available");
        }
    }

    public void RunInterstitial()
    {
        AdsController.Instance.showInterstitial(AdsController.CallPoint.Gift);
    }
    #endregion

    #region Logs
    public void ShowLogs()
    {
        // Toggles based on which of logShow or logHide is active. Showing the log puts the panel
        // at half the screen width minus its own width in world x. Hiding it sets its anchored x
        // to half its width.
        if (logShow.activeInHierarchy)
        {
            logShow.SetActive(false);
            logHide.SetActive(true);
            this.move = true;
            this.gameObject.transform.position = new Vector2(Screen.width / 2 - gameObject.GetComponent<RectTransform>().rect.width, this.gameObject.transform.position.y);
        }
        else
        {
            logShow.SetActive(true);
            logHide.SetActive(false);
            this.move = true;
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().rect.width * 0.5f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }
    

    public void ShowKeys()
    {
        // Appends, so each press adds the keys again; RefreshDebugScreen clears the text.
        debugText.text += AdsController.Instance.Keys;
    }

    public void RefreshDebugScreen()
    {
        debugText.text = string.Empty;
    }
    #endregion

    public void SetClicks()
    {   
        if (!string.IsNullOrEmpty(klicks.text))
        {
            // Empty text and "0" are ignored. Non-numeric text makes int.Parse throw, and a
            // GameObject named "Egg" must exist.
            if (klicks.text != "0")
            {
                // The scene object named Egg is found on every call; for example, text 50 sets its
                // DeductClickCount to 50.
                var controller = GameObject.Find("Egg").GetComponent<EggController>();
                controller.DeductClickCount = int.Parse(klicks.text);
                
            }
        }
    }
}
