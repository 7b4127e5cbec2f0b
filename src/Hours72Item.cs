/*
 * UI slot for one 72-hour reward row. It holds the row's text, reward icons, claim button and
 * image, plus a runtime index, type and reward amounts that are not serialized.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Hours72Item : MonoBehaviour
{
    public Text missionText;
    public RectTransform reward1;
    public RectTransform reward2;
    public Button claimButton;

    public Image claimImg;
    [NonSerialized]
    public int index;
    [NonSerialized]
    public Hours72Type itemType;
    [NonSerialized]
    public int coinReward;
    [NonSerialized]
    public int skinReward;
}
