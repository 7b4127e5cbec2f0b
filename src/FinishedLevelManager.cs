/*
 * Handles the finished-levels window. One press plays a 100-coin effect toward the header, and
 * half a second later it closes every window and reloads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishedLevelManager : MonoBehaviour
{
    bool clicked;
    void Start()
    {
        clicked = false;
    }

    public void OnClickTryButton()
    {
        if (clicked)
        {
            return;
        }
        // Stops a second press from starting another coin effect.
        clicked = true;

        float width = (float)Screen.width / Screen.height * 1920f;
        float posXPerScreen = width * 0.5f - 92;

        WindowManager.Instance.ShowCoinEffect(new Vector3(0f, 0f, 0f), new Vector3(-posXPerScreen, 890f, 0f), () =>
        {
            PlayHeaderManager.Instance.AddCoinEffect(100);
            PlayHeaderManager.Instance.RefreshCoin();
            // GoBack runs 0.5 seconds after the effect ends, invoked by its name.
            Invoke("GoBack", 0.5f);
        }, 100);
    }
	
    void GoBack(){
        CancelInvoke("GoBack");
        WindowManager.Instance.CloseAllWindows();
        SceneManager.LoadScene("Game");
    }
}
