/*
 * Saved daily progress, serialized as JSON by DailyManager; receiveStar holds one entry per box.
 */
using System;
using System.Collections.Generic;

public class DailySaved {
	public DateTime writeTime;
	public DateTime startDate;
	public int starNumber;
	public Dictionary<string, DayData> daysData;
	public int[] receiveStar = new int[4];
}
