using UnityEngine;

/// <summary>
/// The window that introduces the super hint, opened by SuperHintManager.OpenSuperHint.
/// </summary>
public class SuperHintGuide : MonoBehaviour
{
    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.superHintGuide);
    }
}
