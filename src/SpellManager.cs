/*
 * Shows the word being spelled in a bubble and plays the verdict on it. Awake makes the newest
 * bubble the static Instance and remembers the one it replaced. SpellWord reveals the bubble with
 * the normal sprite and sizes it to the word. SpellWrong tints the text red, swaps the sprite and
 * wobbles the bubble before clearing. Right and already-found verdicts clear at once, and Clear
 * hides the image and resets the text.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SpellManager : MonoBehaviour
{
    public static SpellManager Instance;
    public Text resText;
    // The bubble that was current before this one woke: the daily play screen's own bubble hands
    // Instance back to it when it is destroyed.
    private SpellManager previous;
    // The bubble's authored size, restored for short words.
    private Vector2 size;
    void Awake()
    {
        previous = Instance;
        Instance = this;
        size = (transform as RectTransform).sizeDelta;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = previous;
    }

    public void SpellWord(string w)
    {
        gameObject.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("spell_normal");
        gameObject.GetComponent<Image>().enabled = true;
        // Words of five or more letters widen the bubble to 50 units per letter at height 94; for
        // example, 7 letters gives 350 by 94.
        if(w.Length > 4)
        {
            (transform as RectTransform).sizeDelta = new Vector2(w.Length * 50f, 94f);
        }
        else
        {
            (transform as RectTransform).sizeDelta = size;
        }
        resText.text = w;
    }

    public void SpellRight()
    {
        Clear();
    }

    public void SpellWrong()
    {
        resText.color = Color.red;
        // Each rotation step lasts twice the current frame's delta time, so the wobble's length
        // follows frame rate; the middle step runs 1.5 times as long.
        float t = 2 * Time.deltaTime;
        gameObject.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("spell_wrong");
        DOTween.Sequence().Append(transform.DORotate(new Vector3(0, 0, 30), t)).
                           Append(transform.DORotate(new Vector3(0, 0, -10), t * 1.5f)).
                           Append(transform.DORotate(new Vector3(0, 0, 0), t)).OnComplete(() =>
        {
            // Clearing waits for the rotations, so the red text stays visible throughout the
            // wobble.
            Clear();
        });
    }

    public void SpellAlreadyFound()
    {
        gameObject.GetComponent<Image>().sprite = ResourceManager.Instance.GetCommonSprite("spell_wrong");
        Clear();
    }

    public void Clear()
    {
        gameObject.GetComponent<Image>().enabled = false;
        resText.text = string.Empty;
        // Undoes the red set by SpellWrong so the next word shows in white.
        resText.color = Color.white;
    }
}
