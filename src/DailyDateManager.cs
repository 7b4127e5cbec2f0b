/*
 * Draws a month calendar of pooled TaskDateItem cells and drives the daily screen from the chosen
 * day. currentDate picks the month shown and selectedDate the circled day. LoadTaskCalendar
 * rebuilds every cell from them, locks future days of the current month and shows a star image for
 * days with saved stars. Clicking a cell or changing month calls ReloadDailyState, which has
 * DailyManager and DailyRewardManager refresh the play button and progress bar for that date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyDateManager : MonoBehaviour {

	public static DailyDateManager Instance;

	public GameObject dateItem;

	public GameObjectPool _dateItemPool;

	private DateTime currentDate;

	private DateTime selectedDate;

	/// <summary>
	/// Cells are kept in day order, so day d sits at index d - 1; OnClickDateItem relies on this.
	/// </summary>
	private List<TaskDateItem> dateItems = new List<TaskDateItem> ();

	void Awake () {
		Instance = this;
		// Built in Awake so that OnDisable and LoadTaskCalendar can return pooled items.
		_dateItemPool = new GameObjectPool (dateItem);
	}

	/// <summary>
	/// Returns every cell to the pool and resets both dates to now.
	/// </summary>
	void OnDisable () {
		if (_dateItemPool != null) {
			_dateItemPool.ReturnAll ();
		}
		currentDate = DateTime.Now;
		selectedDate = DateTime.Now;
	}

	// Use this for initialization
	void Start () {
		currentDate = DateTime.Now;
		selectedDate = DateTime.Now;
		for (int i = 0; i < 7; i++) {
			// Fills the seven weekday headers from the localized strings weekday_0 to weekday_6.
			transform.parent.Find ("PanelWeek/Text" + i).GetComponent<Text>().text = LanguageManager.Instance.GetString ("weekday_" + i);
		}
		LoadTaskCalendar ();
	}

	/// <summary>
	/// Loads the task calendar.
	/// </summary>
	private void LoadTaskCalendar () {
		// Returns the previous month's cells before new ones are borrowed.
		_dateItemPool.ReturnAll ();
		dateItems.Clear ();
		ReloadDailyState (currentDate);
		DateTime now = DateTime.Now;
		int daysInMonth = DateTime.DaysInMonth (currentDate.Year, currentDate.Month);
		DateTime firstDay = new DateTime (currentDate.Year, currentDate.Month, 1);
		int firstDayOfWeek = (int)firstDay.DayOfWeek;
		Vector2 itemSize = new Vector2 (128, 90);
		// Cells are 128 by 90, and DayOfWeek counts Sunday as 0, so the columns run from 128 * -3
		// to 128 * 3 around the centre. For a month starting on Wednesday (3), day 1 sits at x 0
		// and the first row at y 225.
		float posX = itemSize.x * (firstDayOfWeek - 3);
		float posY = itemSize.y * (2.5f);
		int yIndex = 0;
		for (int i = 1; i <= daysInMonth; i++) {
			TaskDateItem taskDateItem = _dateItemPool.Borrow ().GetComponent<TaskDateItem> ();
			taskDateItem.transform.SetParent (transform);
			taskDateItem.name = "day" + i;
			taskDateItem.transform.localScale = Vector3.one;
			taskDateItem.circleImage.gameObject.SetActive (false);
			taskDateItem.starImage.gameObject.SetActive (false);
			taskDateItem.dateText.text = i.ToString ();
			taskDateItem.dateText.color = new Color (147f / 255f, 83f / 255f, 65f / 255f, 1f);
			taskDateItem.dateTime = new DateTime (currentDate.Year, currentDate.Month, i);
			taskDateItem.isEnable = true;
			// x is offset by the days already placed in earlier rows: in that example, day 5
			// starts row two at 0 + 128 * (5 - 1 - 7) = -384.
			taskDateItem.transform.localPosition = new Vector3 (posX + itemSize.x * (i - 1 - yIndex * 7), posY, 0);
			// Circles the day matching currentDate. That is today in the current month, and the
			// 15th once NextMonth or previousMonth moves elsewhere.
			if (currentDate.Year == selectedDate.Year &&
				currentDate.Month == selectedDate.Month &&
				currentDate.Day == i) {
				taskDateItem.circleImage.gameObject.SetActive (true);
				taskDateItem.dateText.color = Color.red;
			}
			// In the current month only, days after today are grayed and marked so that clicking
			// them shows the lock tip.
			if (currentDate.Year == now.Year &&
				currentDate.Month == now.Month &&
				currentDate.Day < i) {
				taskDateItem.dateText.color = Color.gray;
				taskDateItem.isEnable = false;
			}

			// 获取某天挑战情况
			DayData itemDayData = DailyManager.Instance.GetDaySavedData (
				new DateTime (currentDate.Year, currentDate.Month, i)
			);
			// Saved stars replace the day number with the star sprite for that count.
			if (itemDayData != null && itemDayData.starNumber > 0) {
				taskDateItem.dateText.text = string.Empty;
				taskDateItem.starImage.gameObject.SetActive (true);
				taskDateItem.starImage.sprite = ResourceManager.Instance.GetCommonSprite ("daily_star_" + itemDayData.starNumber);
				taskDateItem.starImage.SetNativeSize ();
			}

			// (i + firstDayOfWeek) % 7 == 0 marks a Saturday, which ends a row; the integer
			// division counts the full rows so far, so each new row is 90 lower. In the Wednesday
			// example, day 4 ends row one and row two starts at y 135.
			if ((i + firstDayOfWeek) % 7 == 0) {
				posX = itemSize.x * (firstDayOfWeek - 3);
				posY = itemSize.y * (2.5f - (i + firstDayOfWeek) / 7);
				yIndex++;
			}
			taskDateItem.onClick = OnClickDateItem;
			dateItems.Add (taskDateItem);
		}
	}

	/// <summary>
	/// Raises the item button click event.
	/// </summary>
	/// <param name="item">Item.</param>
	private void OnClickDateItem (TaskDateItem item) {
		if (!item.isEnable) {
			WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString ("daily_lock_tip"));
			return;
		}
		// Clears the old highlight first; selectedDate is updated only afterwards, so the old
		// index is still known here.
		dateItems [selectedDate.Day - 1].circleImage.gameObject.SetActive (false);
		dateItems [selectedDate.Day - 1].dateText.color = new Color (147f / 255f, 83f / 255f, 65f / 255f, 1f);
		item.circleImage.gameObject.SetActive (true);
		item.dateText.color = Color.red;
		ReloadDailyState (item.dateTime);
		selectedDate = item.dateTime;
	}

	/// <summary>
	/// Play Button State
	/// </summary>
	/// <param name="_time">Time.</param>
	private void ReloadDailyState (DateTime _time) {
		DayData itemDayData = DailyManager.Instance.GetDaySavedData (_time);
		DailyManager.Instance.PlayButtonState (_time, itemDayData);
		DailyRewardManager.Instance.ReloadSchedule (_time, itemDayData);
	}

	/// <summary>
	/// Raises the next button click event.
	/// </summary>
	public void NextMonth () {
		// Only the month number is compared, not the year.
		if (currentDate.Month == DateTime.Now.Month) {
			WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString ("daily_next_month_tip"));
			return;
		}
		if (currentDate.Month == 12) {
			// Day 15 exists in every month; on reaching the current month the date switches to
			// now, so today is circled and later days are locked.
			currentDate = new DateTime (currentDate.Year + 1, 1, 15);
		} else {
			currentDate = new DateTime (currentDate.Year, currentDate.Month + 1, 15);
		}
		if (currentDate.Month == DateTime.Now.Month) {
			currentDate = DateTime.Now;
		}
		selectedDate = currentDate;
		LoadTaskCalendar ();
	}

	/// <summary>
	/// Raises the previous button click event.
	/// </summary>
	public void previousMonth () {
		// Backward navigation stops at January of the shown year.
		if (currentDate.Month == 1) {
			WindowManager.Instance.ShowTip(LanguageManager.Instance.GetString ("no_more_data"));
			return;
		}
		currentDate = new DateTime (currentDate.Year, currentDate.Month - 1, 15);
		selectedDate = currentDate;
		LoadTaskCalendar ();
	}

}
