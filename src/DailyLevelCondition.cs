/*
 * Plain data holder with three public fields and no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DailyLevelCondition {
	public int letterNumber;

	public int coinNeed;

	public string[] wordLengthRange;

}
