/*
 * Drives one message window found in the scene. Each show call sets the title and text, and shows
 * the link button only when a url is stored. Update then closes the window, or opens the link, on
 * a left click over its buttons.
 */
using UnityEngine;

/// <summary>
/// 消息窗口：标题和内容，buttonType2 关闭窗口，buttonType1 打开链接（有链接时）
/// </summary>
public class Message : MonoBehaviour
{
    private static Message instance;
    public GameObject window;
    public TextMesh titleTm;
    public TextMesh textTm;
    public GameObject urlButton;
    private string url = string.Empty;

    public static Message getInstance
    {
        get
        {
            if (instance == null)
            {
                // The window is cached after the first scene search, and searched for again while
                // the cache is null.
                instance = (Message)FindObjectOfType(typeof(Message));
            }
            return instance;
        }
    }

    public void ShowMsg(string title, string text)
    {
        url = string.Empty;
        Show(title, text);
    }

    public void ShowMsgToUrl(string title, string text, string link)
    {
        url = link;
        Show(title, text);
    }

    public void ShowMsgWithUrl(string title, string text, string link)
    {
        url = link;
        Show(title, text);
    }

    void Show(string title, string text)
    {
        DebugScript.debug("Message: " + title + " " + text);
        titleTm.text = title;
        textTm.text = text;
        urlButton.SetActive(url != string.Empty);
        window.SetActive(true);
    }

    public void HideMsg()
    {
        window.SetActive(false);
    }

    void Update()
    {
        // Reacts only on the frame the left button is released while the window is shown.
        if (!window.activeSelf || !Input.GetMouseButtonUp(0))
        {
            return;
        }
        foreach (Camera cam in Camera.allCameras)
        {
            RaycastHit hit;
            // The first camera whose ray hits anything inside the window decides and ends the
            // loop, even when the hit is not a button.
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue, cam.cullingMask)
                && hit.transform.IsChildOf(window.transform))
            {
                // With an empty url, buttonType1 does nothing and the window stays open.
                if (hit.transform.name == "buttonType1" && url != string.Empty)
                {
                    Application.OpenURL(url);
                    HideMsg();
                }
                else if (hit.transform.name == "buttonType2")
                {
                    HideMsg();
                }
                return;
            }
        }
    }
}
