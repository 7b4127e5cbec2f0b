/*
 * One day's saved progress; DailyManager treats a finishedCount of 5 as a finished day.
 */
using System.Collections.Generic;

public class DayData {
	public string year;
	public string month;
	public string day;
	public int starNumber;
	public int finishedCount;
	// { "day1": {"word1": 0} }
	public Dictionary<string, Dictionary<string, int>> words = new Dictionary<string, Dictionary<string, int>>();
}
