/*
 * Button that tweens its scale to 0.8 on press and back to 1 on release, and passes clicks on to
 * Button only while interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonManager : Button {
    public override void OnPointerDown(PointerEventData data) {
        if (interactable) {
            // The duration is 2.5 frames' worth of time, e.g. about 0.083 s at 30 frames per
            // second.
            Tweener tweener = transform.DOScale(Vector3.one * 0.8f, 2.5f * Time.deltaTime);
            tweener.SetEase(Ease.InOutQuad);
        }
    }

    public override void OnPointerUp(PointerEventData data) {
        if (interactable) {
            Tweener tweener = transform.DOScale(Vector3.one, 2.5f * Time.deltaTime);
            tweener.SetEase(Ease.InOutQuad);
        }
    }

    public override void OnPointerClick(PointerEventData eventData) {
        if (interactable) {
            base.OnPointerClick(eventData);
        }
    }
}
