/*
 * Lays out the empty answer tiles and reward markers for a daily level. LoadRule reads the level's
 * word lengths and calls GetWordPosY to fit the rows into a 650 by 580 area. It then places one
 * row of tiles per length, plus a point sprite showing that row's reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyPlayRule : MonoBehaviour {
	public static DailyPlayRule Instance;

	/// <summary>
	/// Set by GetWordPosY and read by CreateWords to scale the tiles, so GetWordPosY must run
	/// first.
	/// </summary>
	private float wordScale;

	private float space = 10;

	private float letterWidth = 168;

	void Awake () {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// 加载规则
	/// </summary>
	/// <param name="levelIndex"></param>
	public void LoadRule (int levelIndex) {
		wordScale = 1;
		DailyLevelCondition level = DailyConfig.GetLevelCompleteCondition (levelIndex);
		// The last entry of wordLengthRange is taken as the longest, since each configured range
		// ascends.
		float _WordPosY = GetWordPosY (level.wordLengthRange.Length, int.Parse(level.wordLengthRange[level.wordLengthRange.Length - 1]));
		for (int row = 0; row < level.wordLengthRange.Length; row++) {
			CreateWords (row, int.Parse (level.wordLengthRange [row]), _WordPosY - (letterWidth * wordScale + space) * (row));
			float _PointReward = DailyConfig.GetRewardByWordLength (int.Parse (level.wordLengthRange [row]));
			GameObject pointObject = new GameObject ();
			pointObject.AddComponent<Image> ();
			pointObject.name = "point" + _PointReward.ToString ();
			pointObject.transform.SetParent (transform);
			pointObject.transform.localScale = Vector3.one;
			pointObject.transform.localPosition = new Vector3 (
				350f, _WordPosY - (letterWidth * wordScale + space) * (row), 0
			);
			pointObject.GetComponent<Image> ().sprite = ResourceManager.Instance.GetCommonSprite ("point" + _PointReward.ToString ());
			pointObject.GetComponent<Image> ().SetNativeSize ();
		}

	}

	/// <summary>
	/// The scale is the smaller of the width fit and the height fit for 168-unit tiles with 10-unit
	/// gaps. For level 5 (4 rows, longest word 7), the width gives (650 - 60) / 7 ≈ 84.3, a scale
	/// of about 0.50. The height gives (580 - 30) / 4 = 137.5, a scale of about 0.82. So 0.50 wins,
	/// and the top row sits at (10 + 84.3) * 3 / 2 ≈ 141, centring the rows.
	/// </summary>
	private float GetWordPosY (int rowNumber, int maxLength) {
		float height = 580f;
		float width = 650f;

		float wordWidth = (width - (maxLength - 1) * space) / maxLength;
		wordScale = wordWidth < letterWidth ? wordWidth / letterWidth : 1;

		float levelMaxHeight = (height - (rowNumber - 1) * space) / rowNumber;
		float _WordScale = levelMaxHeight / letterWidth;
		wordScale = Mathf.Min (wordScale, _WordScale);

		float posY = (space + letterWidth * wordScale) * (rowNumber - 1) * 0.5f;

		return posY;
	}

	private void CreateWords (int lIndex, int wordNumber, float posY) {
		for (int j = 0; j < wordNumber; j++) {
			GameObject wordTextObject = new GameObject ();
			wordTextObject.AddComponent<Image> ();
			wordTextObject.name = "word" + lIndex.ToString () + "_" + j.ToString ();
			wordTextObject.transform.SetParent (transform);
			wordTextObject.transform.localScale = Vector3.one * wordScale;
			// Tiles start at x -350 and touch each other, one scaled tile width apart.
			wordTextObject.transform.localPosition = new Vector3 (-350 + (letterWidth * wordScale) * j, posY, 0);
			wordTextObject.GetComponent<Image> ().sprite = ResourceManager.Instance.GetSprite ("play_word_bg", 1001);
			wordTextObject.GetComponent<Image> ().SetNativeSize ();
		}
	}

}
