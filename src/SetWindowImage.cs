/*
 * Each time the window is shown it picks a random picture. The win window then shows the
 * last-level panel at level index 20 and the normal won panel otherwise. Other windows show the
 * message at the same index as the picture, so messages needs at least as many entries as sprites.
 */
using UnityEngine;

public class SetWindowImage : MonoBehaviour
{
    public Sprite[] sprites;
    public string[] messages;
    public UnityEngine.UI.Text messageText;
    public UnityEngine.UI.Image image;
    public bool wonWindow;
    public GameObject won;
    public GameObject lastLevel;

    void OnEnable()
    {
        int index = Random.Range(0, sprites.Length);
        image.sprite = sprites[index];
        if (wonWindow)
        {
            if (Singleton<GameManager>.Instance.currentLevelIndex == 20)
            {
                lastLevel.SetActive(true);
                won.SetActive(false);
            }
            else
            {
                lastLevel.SetActive(false);
                won.SetActive(true);
            }
        }
        else
        {
            messageText.text = messages[index];
        }
    }
}
