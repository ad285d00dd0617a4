/*
 * Wraps the Android AdMob controller singleton. Start passes it the unit IDs, creates a
 * medium-rectangle banner that stays hidden after it loads, preloads an interstitial and
 * subscribes to the load and close events. Banner state is kept in two flags: BannerLoaded sets
 * the ready flag, ShowBanner sets the showing flag, and DestroyBanner clears both. Creating a new
 * banner clears only the ready flag. Each closed interstitial starts loading the next one.
 */
using UnityEngine;

public class AdMob_Manager : Singleton<AdMob_Manager> {

	public string bannerID;
	public string interstitialID;
	private GoogleMobileAdBanner _banner;
	private bool _isInterstitialAdReady;
	private bool _isBannerReady;
	private bool _isShowingBanner;
	private int m_Rect_x;
	private int m_Rect_y;
	void Start () 
	{
		SA_Singleton<AndroidAdMobController>.instance.Init(bannerID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(interstitialID);
		_banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.MiddleLeft, GADBannerSize.MEDIUM_RECTANGLE);
		// ShowOnLoad false keeps the banner hidden until ShowBanner is called after BannerLoaded
		// has marked it ready.
		_banner.ShowOnLoad = false;
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstitialLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstitialOpened;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed += OnInterstitialClosed;
		_banner.OnLoadedAction += BannerLoaded;
		_banner.OnFailedLoadingAction += FailedToLoadBanner;
	}

	public void LoadBanner(int width, int height, GADBannerSize bannerSize, bool showOnLoad) 
	{
		_banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(width, height, bannerSize);
		_banner.ShowOnLoad = showOnLoad;
		// A newly created banner is not ready until its BannerLoaded callback runs, so
		// ShowBanner(false) does nothing until then.
		_isBannerReady = false;
		
		_banner.OnLoadedAction += BannerLoaded;
		_banner.OnFailedLoadingAction += FailedToLoadBanner;
	}
	public void LoadBanner(TextAnchor anchor, GADBannerSize bannerSize, bool showOnLoad) 
	{
		_banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(anchor, bannerSize);
		_banner.ShowOnLoad = showOnLoad;
		_isBannerReady = false;
		
		_banner.OnLoadedAction += BannerLoaded;
		_banner.OnFailedLoadingAction += FailedToLoadBanner;
	}
	
	public void LoadLargeBanner()
	{
		_banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.MiddleLeft, GADBannerSize.MEDIUM_RECTANGLE);
		_banner.ShowOnLoad = false;
		_isBannerReady = false;
		_banner.OnLoadedAction += BannerLoaded;
		_banner.OnFailedLoadingAction += FailedToLoadBanner;
	}

	/*
	 * <summary>
	 * PreClose enables the banner to show back up upon pressing the 'Back' button on android devices
	 * </summary>
	 */
	public void ShowBanner(bool preclose)
	{
		// With preclose true, the banner is shown again only if it was already shown through the
		// normal path; the ready flag is neither checked nor changed.
		if (preclose)
		{
			if (_isShowingBanner)
				_banner.Show();
		}
		else
		{
			if (_isBannerReady)
			{
				_banner.Show();
				_isShowingBanner = true;
			}
		}
	}

	public void DestroyBanner()
	{
		SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(_banner.id);
		_banner = null;
		// Clearing both flags means ShowBanner does nothing until a newly created banner reports
		// that it is ready.
		_isShowingBanner = false;
		_isBannerReady = false;
	}

	public void HideBanner()
	{
		if (_banner != null)
		{
			_banner.Hide();
		}
	}
	
	public void ShowInterstitial() 
	{
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
	}

	private void BannerLoaded(GoogleMobileAdBanner banner) 
	{
		if (banner.size == GADBannerSize.MEDIUM_RECTANGLE)
		{
			// A medium rectangle is centred vertically and centred horizontally within the left
			// 60% of the screen. For example, a 1920x1080 screen and a 300x250 banner give x = 576
			// - 150 = 426 and y = 540 - 125 = 415; negative results are clamped to 0.
			m_Rect_y = Mathf.FloorToInt(Screen.height * 0.5f - banner.height * 0.5f );
			m_Rect_x = Mathf.FloorToInt(Screen.width * 0.6f*0.5f- banner.width * 0.5f  );
			m_Rect_y= Mathf.Clamp(m_Rect_y, 0 , m_Rect_y);
			m_Rect_x = Mathf.Clamp(m_Rect_x,0,m_Rect_x);
			banner.SetBannerPosition(m_Rect_x ,m_Rect_y);
		}
		
		_isBannerReady = true;
		// The handler unsubscribes itself, so each banner reports that it is ready only once.
		banner.OnLoadedAction -= BannerLoaded;
	}

	private void OnInterstitialClosed() 
	{
		_isInterstitialAdReady = false;
		// Loading the next interstitial right after a close keeps one loading for the following
		// ShowInterstitial call.
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}

	private void OnInterstitialOpened() 
	{
	}	

	private void OnInterstitialLoaded() 
	{
		_isInterstitialAdReady = true;
	}
	
	private void FailedToLoadBanner(GoogleMobileAdBanner banner) 
	{
		banner.OnFailedLoadingAction -= FailedToLoadBanner;
	}
}
