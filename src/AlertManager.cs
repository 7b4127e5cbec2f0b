/*
 * Holds one reusable confirm dialog. A caller fills its three labels and optional callbacks
 * through OnInitWithInfo, and each button then runs its callback or, if it has none, closes the
 * alert window. The static Instance points at whichever copy woke last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlertManager : MonoBehaviour
{
    public Text titleText;
    public Text cancleText;
    public Text sureText;
    public static AlertManager Instance;
    Action cancleCallBack;
    Action sureCallBack = null;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Stored callbacks stay until the next call. When a callback is given, its button no longer
    /// closes the window itself, so the callback has to do it.
    /// </summary>
    public void OnInitWithInfo(string titleStr = "", string cancleStr = "", string sureStr = "", Action _cancleCallBack = null, Action _sureCallBack = null){
        titleText.text = titleStr;
        cancleText.text = cancleStr;
        sureText.text = sureStr;
        cancleCallBack = _cancleCallBack;
        sureCallBack = _sureCallBack;
    }

    public void OnClickCancleButton()
    {
        if(cancleCallBack != null){
            cancleCallBack();
        }else{
            WindowManager.Instance.CloseWindow(WindowName.alert);
        }
    }

    public void OnClickSureButton()
    {
        if(sureCallBack != null){
            sureCallBack();
        }else{
            WindowManager.Instance.CloseWindow(WindowName.alert);
        }
    }
}
