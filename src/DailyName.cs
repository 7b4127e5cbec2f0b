/*
 * Names passed to DailyChallengeManager.OpenWindow, which loads Prefabs/ plus the name.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DailyName {
	public static string daily = "Daily";
	public static string dailyPlay = "DailyPlay";
	public static string dailyWin = "DailyWin";
}
