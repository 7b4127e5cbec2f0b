using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One level row under an opened pack; a click on it calls onClick with the item.
/// </summary>
public class LevelItem : MonoBehaviour, IPointerClickHandler
{
    public Text titleText;
    public Button button;
    public CanvasGroup canvasGroup;

    [NonSerialized]
    public LevelData data;
    [NonSerialized]
    public PlayNewLevelData playNewData;
    [NonSerialized]
    public Action<LevelItem> onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

    /// <summary>
    /// The row's play button takes the tap that would otherwise reach the row.
    /// </summary>
    public void OnClickButton()
    {
        OnPointerClick(null);
    }
}
