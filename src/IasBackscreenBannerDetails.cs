// Class which represent backscreen banner data
public class IasBackscreenBannerDetails
{
    #region construktur
    /// <summary>
    /// Ads Slot Object Constructor.
    /// </summary>  
    /// <param name="adUrl"> Banner URL.</param>
    /// <param name="adTexture"> Banner Texture.</param>
    /// <param name="slotId"> slot Id.</param>
    public IasBackscreenBannerDetails(string adUrl, UnityEngine.Texture adTexture, string slotId)
    {
        // Setters are private, so values are fixed once constructed. The empty constructor leaves
        // all three null.
        AdUrl = adUrl;
        AdTexture = adTexture;
        SlotId = slotId;
    }
        /// <summary>
    /// empty Constructor.
    /// </summary>  
    public IasBackscreenBannerDetails()
    {

    }

    #endregion
    /// <summary>
    /// Banner URL.
    /// </summary>
    public string AdUrl
    {
        get;
        private set;
    }

    /// <summary>
    /// Banner Texture.
    /// </summary>
    public UnityEngine.Texture AdTexture
    {
        get;
        private set;
    }

    /// <summary>
    /// slot Id.
    /// </summary>
    public string SlotId
    {
        // SlotId is a string here but an int in IasMainBannerDetails.
        get;
        private set;
    }
}
