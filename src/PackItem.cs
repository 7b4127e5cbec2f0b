using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One pack row of a chapters screen; a click on it calls onClick with the item.
/// </summary>
public class PackItem : MonoBehaviour, IPointerClickHandler
{
    public Text titleText;
    public Text stateText;
    public Image starImg;
    public Image lockImg;
    public CanvasGroup canvasGroup;

    [NonSerialized]
    public PackData data;
    [NonSerialized]
    public PlayNewPackData playNewData;
    [NonSerialized]
    public Action<PackItem> onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
