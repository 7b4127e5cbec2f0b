using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One day of the Daily window's calendar; a click on it calls onClick with the item.
/// </summary>
public class TaskDateItem : MonoBehaviour, IPointerClickHandler
{
    public Image circleImage;
    public Image starImage;
    public Text dateText;

    [NonSerialized]
    public DateTime dateTime;
    [NonSerialized]
    public bool isEnable;
    [NonSerialized]
    public Action<TaskDateItem> onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
