/*
 * Plays a rewarded video for the hint slot and reacts to the ad's answer. Rewarded closes this
 * window and then has SuperHintManager grant the free super hint. Failed or FailedToLoad shows a
 * tip. Any other answer, such as Closed, leaves the window open.
 */
using UnityEngine;

/// <summary>
/// The SuperHintFree window: the level's free super hint, paid for with a rewarded video.
/// </summary>
public class SuperHintFreeManager : MonoBehaviour
{
    public void OnClickVideoButton()
    {
        ADManager.Instance.ShowAD(ADType.video, ADPosition.hint, (CallBackType ctype) =>
        {
            if (ctype == CallBackType.Rewarded)
            {
                WindowManager.Instance.CloseWindow(WindowName.superHintFree);
                SuperHintManager.Instance.UserSuperHintFreeVideo();
            }
            else if (ctype == CallBackType.Failed || ctype == CallBackType.FailedToLoad)
            {
                WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString("fail_to_load_ad"));
            }
        });
    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.superHintFree);
    }
}
