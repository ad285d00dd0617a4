// Class which represent main banner data
public class IasMainBannerDetails
{
    #region construktur
    /// <summary>
    /// Ads Slot Object Constructor.
    /// </summary>  
    /// <param name="adUrl"> Banner URL.</param>
    /// <param name="adTexture"> Banner Texture.</param>
    /// <param name="slotId"> slot Id.</param>
    public IasMainBannerDetails(string adUrl, UnityEngine.Texture adTexture, int slotId)
    {
        // Setters are private, so values are fixed once constructed. The empty constructor leaves
        // AdUrl and AdTexture null and SlotId 0.
        AdUrl = adUrl;
        AdTexture = adTexture;
        SlotId = slotId;
    }
    /// <summary>
    /// empty Constructor.
    /// </summary>  
    public IasMainBannerDetails()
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
    public int SlotId
    {
        // SlotId is an int here but a string in IasBackscreenBannerDetails.
        get;
        private set;
    }
}
