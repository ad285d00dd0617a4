// Stand-in for the AdMob plug-in (the ad service cannot be had here): a plain ad service with no
// ads. A banner or interstitial reports loaded on the next frame, a shown interstitial opens and
// closes at once, and each call prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { MEDIUM_RECTANGLE, SMART_BANNER }

public class SA_Singleton<T> where T : MonoBehaviour, new()
{
	static T _instance;

	// Created once, on an object kept across scenes.
	public static T instance
	{
		get
		{
			if (!_instance)
			{
				GameObject go = new GameObject(typeof(T).Name);
				UnityEngine.Object.DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class GoogleMobileAdBanner
{
	public int id;
	public GADBannerSize size;
	public int width, height;
	public bool ShowOnLoad = true;
	public event Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };
	public event Action<GoogleMobileAdBanner> OnFailedLoadingAction = delegate { };

	internal void Loaded()
	{
		// A smart banner is always 50 pixels high and as wide as the screen in this stub, while
		// the real smart banner's height depends on the screen's height (32, 50 or 90
		// density-independent pixels).
		width = size == GADBannerSize.MEDIUM_RECTANGLE ? 300 : Screen.width;
		height = size == GADBannerSize.MEDIUM_RECTANGLE ? 250 : 50;
		Debug.Log("AdMob: banner " + id + " loaded, " + width + "x" + height);
		OnLoadedAction(this);
		if (ShowOnLoad)
			Show();
	}

	public void Show() { Debug.Log("AdMob: banner " + id + " shown"); }
	public void Hide() { Debug.Log("AdMob: banner " + id + " hidden"); }
	public void SetBannerPosition(int x, int y) { Debug.Log("AdMob: banner " + id + " placed at " + x + "," + y); }
}

public class AndroidAdMobController : MonoBehaviour
{
	readonly List<Action> _nextFrame = new List<Action>();
	bool _interstitialLoaded;
	int _lastBannerId;

	public event Action OnInterstitialLoaded = delegate { };
	public event Action OnInterstitialOpened = delegate { };
	public event Action OnInterstitialClosed = delegate { };

	void Update()
	{
		Action[] due = _nextFrame.ToArray();
		_nextFrame.Clear();
		foreach (Action a in due)
			a();
	}

	public void Init(string bannerUnitId) { Debug.Log("AdMob: init, banner unit " + bannerUnitId); }
	public void SetInterstisialsUnitID(string unitId) { Debug.Log("AdMob: interstitial unit " + unitId); }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return Create(size, anchor.ToString()); }
	public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size) { return Create(size, x + "," + y); }

	GoogleMobileAdBanner Create(GADBannerSize size, string place)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner { id = ++_lastBannerId, size = size };
		Debug.Log("AdMob: banner " + banner.id + " " + size + " requested at " + place);
		_nextFrame.Add(banner.Loaded);
		return banner;
	}

	public void DestroyBanner(int id) { Debug.Log("AdMob: banner " + id + " destroyed"); }

	public void LoadInterstitialAd()
	{
		Debug.Log("AdMob: interstitial requested");
		_nextFrame.Add(() => { _interstitialLoaded = true; Debug.Log("AdMob: interstitial loaded"); OnInterstitialLoaded(); });
	}

	public void ShowInterstitialAd()
	{
		if (!_interstitialLoaded)
		{
			Debug.Log("AdMob: no interstitial loaded");
			return;
		}
		_interstitialLoaded = false;
		Debug.Log("AdMob: interstitial shown and closed");
		OnInterstitialOpened();
		OnInterstitialClosed();
	}
}
