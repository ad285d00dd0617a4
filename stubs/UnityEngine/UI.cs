// Stand-in for the Unity 4 engine's UI components (Unity itself cannot run here): they hold what
// the game sets on them; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float _fillAmount = 1;

        public Sprite sprite;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public Image image;
    }
}
