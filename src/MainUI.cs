/*
 * Main menu panel; its qihu login button is shown only while LTUIInterface reports no qihu login,
 * checked again each time the panel is enabled.
 */
using UnityEngine;

// The main menu panel with the qihu login button.
public class MainUI : MonoBehaviour
{
    public const string Name = "MainPanel";
    public static MainUI instance;
    public GameObject qihuLoginBtn;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        qihuLoginBtn.SetActive(!LTUIInterface.instance.HasQihuLogin);
    }

    void OnDestroy()
    {
        // Cleared only while still the registered panel, so a newer one keeps its reference.
        if (instance == this)
            instance = null;
    }

    public void HideqihuLoginBtn()
    {
        qihuLoginBtn.SetActive(false);
    }
}
