/*
 * Shows the new play mode's guide and marks it as seen in the save as soon as it starts. The
 * player can close it or move on to the login view behind a curtain.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayNewGuide : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameManager.Instance.gameSaved.playNewGuide  = 1;
        GameManager.Instance.Save();
    }

    public void OnClickTryButton()
    {
        OnClickCloseButton();
        CutscenesManager.Instance.ShowCurtain(() =>
        {
            ViewTransition.Instance.ForwardTo(LoginManager.Instance.transform as RectTransform);
        });
    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.playNewGuide);
    }
}
