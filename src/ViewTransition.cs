/*
 * Shows one RectTransform view at a time: SwitchTo hides the current view, shows the target and
 * sends it OnTransitionFinished. FadeTo tweens the target's alpha to 1 and the current view's to 0
 * over one second, then switches and restores the old view's alpha.
 */
using UnityEngine;
using DG.Tweening;

public class ViewTransition : SingletonBehaviour<ViewTransition>
{
    public float transitionDuration;
    public RectTransform currentView;
    protected override void Initialize ()
    {
        // Runs from Awake, so currentView must be assigned before then, e.g. in the Inspector.
        if (currentView != null)
        {
            SwitchTo(currentView);
        }
    }
    
    public void SwitchTo(RectTransform target) {
        if (currentView != target) {
            // currentView must not be null here.
            currentView.gameObject.SetActive(false);
        }
        
        currentView = target;
        
        currentView.gameObject.SetActive(true);
        currentView.SendMessage("OnTransitionFinished", SendMessageOptions.DontRequireReceiver);
    }

    public void ForwardTo(RectTransform target) {
        target.gameObject.SetActive(true);

        SwitchTo(target);
    }

    public void BackTo(RectTransform target) {
        target.gameObject.SetActive(true);

        SwitchTo(target);
    }

    public void FadeTo(RectTransform target) {
        CanvasGroup targetCg = target.GetComponent<CanvasGroup>();
        if (targetCg == null) {
            targetCg = target.gameObject.AddComponent<CanvasGroup>();
        }

        DOTween.To(()=>targetCg.alpha, value => targetCg.alpha=value, 1, 1);

        target.gameObject.SetActive(true);

        CanvasGroup cg = currentView.GetComponent<CanvasGroup>();
        if (cg == null) {
            cg = currentView.gameObject.AddComponent<CanvasGroup>();
        }
        DOTween.To(()=>cg.alpha, value => cg.alpha=value, 0, 1).OnComplete(()=> {
            SwitchTo(target);
            // Reset so the hidden view is fully visible the next time it is shown.
            cg.alpha = 1;
        });
    }
}
