using UnityEngine;

/// <summary>
/// Shows one ad image once the GameManager says that ad set is ready. The texture stays hidden
/// until then.
/// </summary>
public class IASBanner : MonoBehaviour
{
    public bool IsBackscreen;
    public int Id;
    private UnityEngine.UI.RawImage _texture;
    private string _url;
    private bool _loaded;

	// Use this for initialization
	void Awake() {
        _texture = GetComponent<UnityEngine.UI.RawImage>();
        _texture.enabled = false;
	}

	// Update is called once per frame
	void Update()
	{
        if (_loaded)
            return;
        if ((IsBackscreen && Singleton<GameManager>.Instance.BackscreenAdsReady)
            || (!IsBackscreen && Singleton<GameManager>.Instance.MainAdsReady))
        {
            _texture.texture = Singleton<GameManager>.Instance.GetAdTexture(IsBackscreen, Id, ref _url);
            // The collider makes the image receive MouseDown clicks. It is added on the first load
            // only, so re-enabling does not stack more of them.
            if (!_texture.GetComponent<BoxCollider>())
                _texture.gameObject.AddComponent<BoxCollider>();
            _texture.enabled = true;
            _loaded = true;
        }
	}
    
    void OnEnable()
    {
        // Reloads the ad each time the banner is shown again.
        _loaded = false;
    }

    public void MouseDown()
    {
        // The store prefix is cut so the event keeps only the package id.
        GoogleAnalytics.Instance.LogEvent(IsBackscreen ? "PreClose IAS Clicks" : "IAS Clicks", "Screen: " + Id + ", URL: " + _url.Replace("https://play.google.com/store/apps/details?id=", string.Empty));
        Application.OpenURL(_url);
    }
}
