/*
 * Closes the mail-reading window when its close button is clicked.
 */
using UnityEngine;

public class MailReadManager : MonoBehaviour
{
    void Start()
    {
    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.mailRead);
    }
}
