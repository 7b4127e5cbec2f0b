using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The letter wheel of the play screens: the player swipes across its letters to spell a word.
/// </summary>
public class LettersManager : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public static LettersManager Instance;

    /// <summary>
    /// Template of one letter tile: an Image with a child Text.
    /// </summary>
    public GameObject letterItem;

    /// <summary>
    /// Letter input is ignored while this is false, e.g. while a window is open.
    /// </summary>
    [NonSerialized]
    public bool touchEnable = true;
    [NonSerialized]
    public LevelData levelData;
    [NonSerialized]
    public PlayNewLevelData playNewLevelData;

    /// <summary>
    /// Radius of the circle the tiles are laid on.
    /// </summary>
    private float radius = 250f;

    private List<GameObject> letterList = new List<GameObject>();

    /// <summary>
    /// Tiles of the swipe under way, in the order they were touched.
    /// </summary>
    private List<GameObject> selectList = new List<GameObject>();

    private string spellWord = string.Empty;

    /// <summary>
    /// The wheel that was current before this one woke: the daily play screen's own wheel hands
    /// Instance back to it when it is destroyed, so closing a daily window unblocks that wheel.
    /// </summary>
    private LettersManager previous;

    void Awake()
    {
        previous = Instance;
        Instance = this;
        letterItem.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = previous;
    }

    void OnEnable()
    {
        Instance = this;
    }

    public void CreateLetter(string letter)
    {
        for (int i = 0; i < letterList.Count; i++)
        {
            Destroy(letterList[i]);
        }
        letterList.Clear();
        ClearSelect();
        for (int i = 0; i < letter.Length; i++)
        {
            GameObject item = Instantiate(letterItem, transform);
            item.name = "Letter" + i;
            item.SetActive(true);
            item.transform.localScale = Vector3.one;
            // The first tile sits at the top and the rest follow clockwise.
            float angle = Mathf.PI * 0.5f - Mathf.PI * 2f * i / letter.Length;
            item.transform.localPosition = new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0f);
            item.transform.Find("Text").GetComponent<Text>().text = letter[i].ToString().ToUpper();
            letterList.Add(item);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ClearSelect();
        AddLetter(eventData.pointerPress);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Only a swipe that began on a tile goes on.
        if (selectList.Count > 0)
        {
            AddLetter(eventData.pointerEnter);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (selectList.Count == 0)
        {
            return;
        }
        string word = spellWord;
        ClearSelect();
        if (word.Length < 2)
        {
            SpellManager.Instance.Clear();
            return;
        }
        if (playNewLevelData != null)
        {
            PlayNewWordsManager.Instance.SpellTheWord(word);
        }
        else if (levelData != null)
        {
            WordsManager.Instance.SpellTheWord(word);
        }
        else
        {
            DailyWordsManager.Instance.SpellTheWord(word);
        }
    }

    private void AddLetter(GameObject target)
    {
        if (!touchEnable || target == null)
        {
            return;
        }
        // The tile is the touched object or the one that holds it.
        while (target.transform.parent != null && target.transform.parent != transform)
        {
            target = target.transform.parent.gameObject;
        }
        if (!letterList.Contains(target) || selectList.Contains(target))
        {
            return;
        }
        selectList.Add(target);
        target.GetComponent<Image>().color = Color.gray;
        spellWord += target.transform.Find("Text").GetComponent<Text>().text.ToLower();
        SpellManager.Instance.SpellWord(spellWord.ToUpper());
        AudioManager.Instance.Play(AudioType.EFFECT, "letter");
    }

    private void ClearSelect()
    {
        for (int i = 0; i < selectList.Count; i++)
        {
            if (selectList[i] != null)
            {
                selectList[i].GetComponent<Image>().color = Color.white;
            }
        }
        selectList.Clear();
        spellWord = string.Empty;
    }

    public void LettersHidden()
    {
        ClearSelect();
        for (int i = 0; i < letterList.Count; i++)
        {
            letterList[i].SetActive(false);
        }
    }

    public void SpellRight()
    {
        AudioManager.Instance.Play(AudioType.EFFECT, "spellRight");
    }

    public void SpellWrong()
    {
        transform.DOShakeRotation(0.5f, new Vector3(0f, 0f, 10f));
    }
}
