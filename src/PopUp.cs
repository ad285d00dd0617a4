/*
 * A modal message box. Awake publishes the static Instance and hides the panel. Show fills in the
 * title and message and shows it, and Okay hides it again.
 */
using UnityEngine;

public class PopUp : MonoBehaviour
{

    public UnityEngine.UI.Text Title;
    public UnityEngine.UI.Text Message;

    public static PopUp Instance;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string title, string message)
    {
        Title.text = title;
        Message.text = message;
        gameObject.SetActive(true);
    }

    public void Okay()
    {
        gameObject.SetActive(false);
    }

}
