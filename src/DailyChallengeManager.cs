/*
 * Keeps the daily challenge windows under this object, keyed by prefab name. OpenWindow loads
 * Prefabs/ plus the name, scales the window up and fades a shared shadow in while blocking letter
 * input. CloseWindow scales the window down, destroys it when the tween ends and fades the shadow
 * out. A short tip window lives in the same dictionary and is removed by its own timer coroutine,
 * which every tip removal stops. Tween times are frame counts scaled by the current frame time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class DailyChallengeManager : MonoBehaviour
{
	public Image shadowImage;

	public static DailyChallengeManager Instance;

	private float scaleTimes;

	private string prePath = "Prefabs/";

	/// <summary>
	/// Holds one entry per open window. A name stays here until its close tween finishes or it is
	/// destroyed directly.
	/// </summary>
	private Dictionary<string, RectTransform> windows = new Dictionary<string, RectTransform>();

	/// <summary>
	/// Tweens last this many current frame times, for example 8 × 0.0167 s ≈ 0.13 s at 60 fps.
	/// </summary>
	private float activeTime = 8f;

	void Awake()
	{
		Instance = this;
	}

	private void OpenShadow(bool show)
	{

		if (show)
		{
			shadowImage.gameObject.SetActive (true);
			ShortcutExtensions46.DOFade (shadowImage, 0.8f, activeTime * Time.deltaTime);
		}
		else
		{
			ShortcutExtensions46.DOFade (shadowImage, 0f, activeTime * Time.deltaTime).OnComplete (()=>
				{
					shadowImage.gameObject.SetActive (false);
				}).SetEase(Ease.InBack);
		}
	}

	private RectTransform OnInstantiate(string name)
	{
		// Resources.Load looks under Prefabs/. Dictionary.Add throws if the name is already open,
		// so callers check first.
		GameObject obj = Instantiate (Resources.Load(prePath + name), transform) as GameObject;
		obj.name = name;
		windows.Add (name, obj.transform as RectTransform);

		return obj.transform as RectTransform;
	}

	private void SetOpenWindowActive(RectTransform rectTransform)
	{
		// scaleTimes keeps its default of 0 in this class, so a window grows from nothing to full
		// size.
		rectTransform.localScale = Vector3.one * scaleTimes;
		ShortcutExtensions.DOScale (rectTransform, Vector3.one, activeTime * Time.deltaTime).OnComplete(()=>
			{
				if (!shadowImage.gameObject.activeSelf) {
					shadowImage.gameObject.SetActive (true);
				}
			}).SetEase (Ease.OutBack);

	}

	private void SetCloseWindowActive(RectTransform rectTransform)
	{
		ShortcutExtensions.DOScale (rectTransform, Vector3.one * scaleTimes, activeTime * Time.deltaTime)
			.OnComplete (()=>
				{
					// The entry is removed only after the close tween, so reopening the same name
					// during the close is ignored and leaves input as the close set it.
					windows.Remove (rectTransform.name);
					Destroy (rectTransform.gameObject);
				}).SetEase (Ease.InBack);
	}

	public void OpenWindow(string name)
	{
		if (windows.ContainsKey(name))
		{
			return;
		}
		// Letter touches stay off while a window is open and come back on at any close call.
		if(LettersManager.Instance)
		{
			LettersManager.Instance.touchEnable = false;
		}
		Debug.Log ("打开界面：" + name);
		// A shadow still fading out after a close is faded in again.
		if (!shadowImage.gameObject.activeSelf || shadowImage.color.a < 0.8f) {
			OpenShadow (true);
		}

		OnInstantiate (name);
		SetOpenWindowActive (windows [name]);
		AudioManager.Instance.Play (AudioType.EFFECT, "skipButton");

	}

	public void CloseWindow(string name)
	{
		if(LettersManager.Instance)
		{
			LettersManager.Instance.touchEnable = true;
		}
		// Touch is re-enabled before this check, so closing a name that is not open still unblocks
		// input.
		if (!windows.ContainsKey(name))
		{
			return;
		}
		Debug.Log ("关闭界面：" + name);
		SetCloseWindowActive (windows [name]);
		OpenShadow (false);

		AudioManager.Instance.Play (AudioType.EFFECT, "close",false);
	}

	public void CloseImmediately(string name)
	{
		if(LettersManager.Instance)
		{
			LettersManager.Instance.touchEnable = true;
		}
		// The name must be open, because the dictionary indexer throws otherwise. No tween or
		// sound plays.
		Destroy (windows[name].gameObject);
		windows.Remove (name);
		shadowImage.gameObject.SetActive (false);
	}

	public void CloseAllWindow()
	{
		if(LettersManager.Instance)
		{
			LettersManager.Instance.touchEnable = true;
		}
		// Windows are only destroyed inside the loop and the dictionary is cleared after it, since
		// removing entries during enumeration would throw.
		foreach (KeyValuePair<string, RectTransform> pair in windows)
		{
			Destroy (pair.Value.gameObject);	
		}
		shadowImage.gameObject.SetActive (false);
		windows.Clear ();
		// The tip went with the windows, so its close timer stops too.
		StopAllCoroutines ();
	}

	public void CloseAndOpenWindow(string closeName,string openName)
	{
		if (windows.ContainsKey (closeName)) {
			Destroy (windows[closeName].gameObject);
			windows.Remove (closeName);
			// A pending tip is dropped with the closed window, and its close timer with it.
			if (windows.ContainsKey (WindowName.tip)) {
				Destroy (windows [WindowName.tip].gameObject);
				windows.Remove (WindowName.tip);
				StopAllCoroutines ();
			}
		}
		OpenWindow (openName);
	}

	public void ShowTip(string msg)
	{
		if (windows.ContainsKey (WindowName.tip))
		{
			Destroy (windows [WindowName.tip].gameObject);
			windows.Remove (WindowName.tip);
			StopAllCoroutines ();
		}
		OnInstantiate (WindowName.tip);
		// The tip prefab needs a child named Text. Its message is set right after loading, and no
		// scale tween is applied.
		windows[WindowName.tip].Find ("Text").GetComponent<Text> ().text = msg;
		StartCoroutine (CloseTip ());
	}


	private IEnumerator CloseTip()
	{
		// The tip stays for 1.5 s, then its image and text fade over ten frame times.
		yield return new WaitForSeconds (1.5f);
		// Looks the tip up again when the timer ends; every removal of the tip stops this timer.
		ShortcutExtensions46.DOFade (windows[WindowName.tip].GetComponent<Image>(), 0, 10f * Time.deltaTime);
		ShortcutExtensions46.DOFade (windows[WindowName.tip].Find ("Text").GetComponent<Text>(), 0, 10f * Time.deltaTime).OnComplete (()=>
			{
				Destroy (windows[WindowName.tip].gameObject);
				windows.Remove (WindowName.tip);
				StopAllCoroutines ();
			});
	}

}
