/*
 * Plays two UI transitions and runs a callback while the screen is covered. For the blind wipe,
 * ShowCutscenes arms a flag. Update then grows the fill of every diagonal stripe each frame, runs
 * the callback, flips the stripes and shrinks them, and finally resets them. For the curtain, two
 * mirrored images slide in, hold and slide out under DOTween, while a coroutine times the
 * callback. Both sets of images are built in Start and rebuilt if they are missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class CutscenesManager : MonoBehaviour
{
	public static CutscenesManager Instance;

	private List<GameObject> blinds;

	private List<GameObject> curtains;

	private bool showBlinds;

	private bool hideBlinds;

	private Action callBack;

	private float originX;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		showBlinds = false;
		hideBlinds = false;
		AddBlinds ();
		AddCurtain ();

	}


	private void AddBlinds ()
	{
		blinds = new List<GameObject>();

		Sprite blindSprite = ResourceManager.Instance.GetCommonSprite ("line_brown");


		int height = 250;
		// Stripe centres step along a slope of 16:9. A step of 250 along it gives x ≈ 122.6 and y
		// ≈ 217.9, and y is also each stripe's height, so neighbouring stripes touch.
		float x = height * Mathf.Cos(Mathf.Atan (16f / 9f));
		float y = height * Mathf.Sin(Mathf.Atan (16f / 9f));
		int count = 10;
		for (int i = 0; i < count; i++) {
			GameObject gObj = new GameObject ();
			gObj.transform.SetParent (transform);
			gObj.name = "blinds" + i.ToString ();
			gObj.transform.localScale = Vector3.one;
			gObj.transform.localRotation = Quaternion.Euler (0, 0, -60);
			var image = gObj.AddComponent<Image> ();
			image.sprite = blindSprite;
			image.color = Color.black;
			image.type = Image.Type.Filled;
			image.fillMethod = Image.FillMethod.Vertical;
			image.fillAmount = 0;
			(image.transform as RectTransform).sizeDelta = new Vector2 (1000 * (i < 5 ? i + 1 : count - i), y);
			int _i = i;
			image.transform.localPosition = new Vector3 (-660 + x * (_i + 0.5f), -1060 + y * (_i + 0.5f), 0);
			gObj.SetActive (false);
			blinds.Add (gObj);
		}
	}

	private void ResetBlinds()
	{
		for (int i = 0; i < blinds.Count; i++)
		{
			blinds [i].transform.localRotation = Quaternion.Euler (0, 0, -60);
			blinds [i].gameObject.GetComponent<Image> ().fillAmount = 0;
			blinds [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// A 180 degree turn moves the bottom fill origin to the far edge, so shrinking the fill
	/// uncovers the screen in the same direction the filling covered it.
	/// </summary>
	private void RetrunBlinds()
	{
		for (int i = 0; i < blinds.Count; i++)
		{
			blinds [i].transform.localRotation = Quaternion.Euler (0, 0, 120);
		}
	}

	public void ShowCutscenes(Action _callBack = null)
	{
		if (blinds == null || blinds.Count == 0) {
			AddBlinds ();
		}
		for (int i = 0; i < blinds.Count; i++)
		{
			blinds [i].gameObject.SetActive (true);
			blinds [i].gameObject.GetComponent<Image> ().fillAmount = 0;
		}
		showBlinds = true;
		callBack = _callBack;
	}

	void Update()
	{
		if (showBlinds && blinds.Count > 0)
		{
			// All stripes share one fill step, so the first stripe stands for all of them. At 0.08
			// per frame, 13 frames fill it, and the callback runs on the next frame.
			if (blinds [0].GetComponent<Image> ().fillAmount >= 1)
			{
				showBlinds = false;
				if (callBack != null)
				{
					callBack ();
				}
				RetrunBlinds ();
				hideBlinds = true;
				return;
			}

			foreach (var blind in blinds)
			{
				blind.gameObject.GetComponent<Image> ().fillAmount += 0.08f;
			}
		}
		if (hideBlinds && blinds.Count > 0)
		{
			// Another 13 frames empty the stripes. ResetBlinds then restores their angle and hides
			// them.
			if (blinds [0].GetComponent<Image> ().fillAmount <= 0)
			{
				hideBlinds = false;
				ResetBlinds ();
				return;
			} 

			foreach (var blind in blinds)
			{
				blind.gameObject.GetComponent<Image> ().fillAmount -= 0.08f;
			}
		}
	}

	private void AddCurtain ()
	{
		curtains = new List<GameObject>();
		// This is integer arithmetic. A 1080 by 1920 screen gives 1080, which is each curtain's
		// off-screen x.
		originX = Screen.width * 1920 / Screen.height;
		Sprite curtainSprite = ResourceManager.Instance.GetCommonSprite ("curtain");

		for (int i = 0; i < 2; i++) {
			GameObject gObj = new GameObject ();
			gObj.transform.SetParent (transform);
			gObj.name = "curtain" + i.ToString ();
			gObj.transform.localScale = Vector3.one;
			if (i == 1) {
				gObj.transform.localRotation = Quaternion.Euler (0, 180, 0);
			}
			var image = gObj.AddComponent<Image> ();
			image.sprite = curtainSprite;
			image.transform.localPosition = new Vector3 (-originX + originX * 2 * i, 0, 0);
			image.SetNativeSize ();
			image.gameObject.SetActive (false);
			curtains.Add (gObj);
		}
	}

	private void ResetCurtain ()
	{
		for (int i = 0; i < curtains.Count; i++)
		{
			curtains [i].transform.localPosition = new Vector3 (-1054 + 2108 * i, 0, 0);
			curtains [i].gameObject.SetActive (false);
		}
	}

	public void ShowCurtain(Action _callBack = null)
	{
		if (curtains == null || curtains.Count == 0) {
			AddCurtain ();
		}

		// At 0.0167 s per frame this is about 0.33 s. Closing, holding and opening take 1.75 times
		// that in total.
		float duration = 20f * Time.deltaTime;
		float x = originX;
		for (int i = 0; i < curtains.Count; i++)
		{
			curtains [i].gameObject.SetActive (true);
			if (i == 0) {
				// The curtain slides to -300 and holds for a quarter of the duration by tweening
				// to the same x. It then returns to -originX in half the duration.
				DOTween.Sequence ().Append (curtains[0].transform.DOLocalMoveX(-300, duration)).Append (curtains[0].transform.DOLocalMoveX(-300, duration * 0.25f))
					.Append (curtains [0].transform.DOLocalMoveX (-x, duration * 0.5f));
			}
			else if(i == 1)
			{
				DOTween.Sequence ().Append (curtains[1].transform.DOLocalMoveX(300, duration)).Append (curtains[1].transform.DOLocalMoveX(300, duration * 0.25f))
					.Append (curtains [1].transform.DOLocalMoveX (x, duration * 0.5f));
			}
		}
		AudioManager.Instance.Play (AudioType.EFFECT, "cutscenes", false);

		StartCoroutine (CurtainCallBack (_callBack));
	}

	private IEnumerator CurtainCallBack (Action _callBack = null)
	{
		// 22 frame times falls inside the hold, which spans 20 to 25, so the callback runs while
		// the curtains are shut.
		yield return new WaitForSeconds (22f * Time.deltaTime);
		if (_callBack != null)
		{
			_callBack();
		}
	}
}
