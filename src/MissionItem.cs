/*
 * Holds the UI parts of one mission row plus the mission data that MissionManager assigns to it
 * when the row is filled in.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System;

public class MissionItem : MonoBehaviour
{
    public Text contentText;
    public Button claimButton;
    public GameObject sliderPanel;
    public Slider slider;
    public Text rewardNumText;
    public Image finishedImg;
    public Text scheduleText;

    [NonSerialized]
    public MissionData data;
    [NonSerialized]
    public DailyTaskData taskData;
}
