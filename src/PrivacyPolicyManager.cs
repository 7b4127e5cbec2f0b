using UnityEngine;

/// <summary>
/// Closing ends the analytics page that SettingManager.OnClickPrivacyPolicy began.
/// </summary>
public class PrivacyPolicyManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickCloseButton()
    {
        UMengAnalyticesManager.Instance.PageEnd(WindowName.privacyPolicy);
        WindowManager.Instance.CloseWindow(WindowName.privacyPolicy);
    }
}
