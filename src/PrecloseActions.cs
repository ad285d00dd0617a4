using UnityEngine;

public class PrecloseActions : MonoBehaviour
{

    /// <summary>
    /// Yes quits the application. No and Rate both close the dialog: they clear GameManager's
    /// Preclose flag, show the banner again, restore full audio volume and destroy this object.
    /// Rate first opens the store page. Time resumes only when GameTools.paused is false, so a game
    /// that was paused stays paused. Any other message does nothing.
    /// </summary>
    public void ButtonClick(string message)
    {
        switch (message)
        {
            case "Yes":
                GoogleAnalytics.Instance.LogEvent("Back Screen", "Yes Clicks");
                Application.Quit();
                break;
            case "No":
                if (!GameTools.paused)
                    Time.timeScale = 1;
                Singleton<GameManager>.Instance.Preclose = false;
                Singleton<AdMob_Manager>.Instance.ShowBanner(true);
                GoogleAnalytics.Instance.LogEvent("Back Screen", "No Clicks");
                AudioListener.volume = 1;
                Destroy(gameObject);
                break;
            case "Rate":
                GoogleAnalytics.Instance.LogEvent("Back Screen", "Rate Clicks");
                Singleton<GameManager>.Instance.Preclose = false;
                Singleton<AdMob_Manager>.Instance.ShowBanner(true);
                Application.OpenURL(Singleton<GameManager>.Instance.GameUrl + Singleton<GameManager>.Instance.BundleId);
                if (!GameTools.paused)
                    Time.timeScale = 1;
                AudioListener.volume = 1;
                Destroy(gameObject);
                break;
        }
    }

}
