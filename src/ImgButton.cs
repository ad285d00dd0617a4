/*
 * Swaps an Image between an on and an off sprite, either by toggling from the current sprite or by
 * setting it from a flag.
 */
using UnityEngine;

public class ImgButton : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;
    public UnityEngine.UI.Image image;

    void Awake()
    {
        image = GetComponent<UnityEngine.UI.Image>();
    }

    public void ChangeSprite()
    {
        // A sprite that matches neither one counts as off, so the toggle shows onSprite.
        image.sprite = image.sprite == onSprite ? offSprite : onSprite;
    }

    public void ChangeSprite(bool on)
    {
        image.sprite = on ? onSprite : offSprite;
    }
}
