/*
 * Fills the daily help window's title and tip from localized strings and closes the window on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyHelpManager : MonoBehaviour {

	public Text titleText;

	public Text tipText;

	// Use this for initialization
	void Start () {
		titleText.text = LanguageManager.Instance.GetString ("how_to_play");
		string tip = LanguageManager.Instance.GetString ("daily_help_tip");
		// The tip string stores its line breaks as '|', which are turned into newlines here.
		string[] tipArray = tip.Split ('|');
		tip = string.Join ("\n", tipArray);
		tipText.text = tip;
	}

	/// <summary>
	/// Raises the close button click event.
	/// </summary>
	public void OnClickCloseButton () {
		FirebaseManager.Instance.AnalyticsViewClose (FirebaseKeys.dailyHelp);
		WindowManager.Instance.CloseWindow (WindowName.dailyPlayRule);
	}
}
