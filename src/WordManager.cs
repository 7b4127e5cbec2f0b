/*
 * Builds a row of letter tiles for one word and reveals the letters later with a flip effect.
 * OnInit must run first, because it creates the pool that CreateWordLetter borrows tiles from.
 * CreateWordLetter stores the word and lays out blank tiles. ShowLetter reveals every letter in
 * turn, and HintLetter reveals a single one. Both go through ShowLetterAtIndex, which picks the
 * glyph sprite by the saved skin. OnDisable returns and destroys the tiles and resets the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class WordManager : MonoBehaviour
{
    public GameObject worletter;
    [NonSerialized]
    public int index = 0;
    [NonSerialized]
    public WordItem wordItem = new WordItem();

    /// <summary>
    /// Tile i shows character i of wordString, which ShowLetterAtIndex and GetLetterPosition rely
    /// on.
    /// </summary>
    private List<RectTransform> letterList = new List<RectTransform>();
    private GameObjectPool _letterPool;
    private Vector2 letterSize = new Vector2(168f, 168f);
    [NonSerialized]
    public float space = 8;
    private string wordString;

    public void OnInit()
    {
        _letterPool = new GameObjectPool(worletter);
        // The template stays inactive, so only borrowed copies appear.
        worletter.SetActive(false);
    }

    void OnDisable()
    {
        if(_letterPool != null)
            _letterPool.ReturnAll();
        if (letterList.Count > 0)
        {
            for (int i = 0; i < letterList.Count; i++)
            {
                UnityEngine.Object.Destroy(letterList[i].gameObject);
            }
        }
        // wordItem must be assigned again before the next CreateWordLetter, which reads its
        // isReward and finished flags.
        wordItem = null;
        letterList.Clear();
        wordString = string.Empty;
    }

    public void CreateWordLetter(string w, float posX = 0)
    {
        wordString = w;
        for (int i = 0; i < w.Length; i++)
        {
            GameObject letter = _letterPool.Borrow();
            letter.name = w[i].ToString();
            letter.transform.SetParent(transform);
            letter.transform.localScale = Vector3.one;
            letter.GetComponent<Image>().enabled = true;
            letter.GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite("play_word_bg", 1001);
            letter.transform.Find("ImageLetter").GetComponent<Image>().enabled = false;
            letter.SetActive(true);
            letter.transform.Find("ImageLetter").transform.localScale = Vector3.one * 0.9f;
            letter.transform.Find("ImageStar").gameObject.SetActive(false);
            // Stars mark unfinished reward words and are turned off per tile as each letter is
            // revealed.
            if (wordItem.isReward && !wordItem.finished)
            {
                letter.transform.Find("ImageStar").gameObject.SetActive(true);
            }
            // The tile starts transparent and fades in over twenty times the current frame's delta
            // time.
            letter.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
            letter.GetComponent<Image>().DOFade(1, 20 * Time.deltaTime);
            // Tiles step by letterSize.x plus space; with space 8, the third letter (i = 2) sits
            // at x 352.
            float posx = (letterSize.x + space) * i;
            letter.transform.localPosition = new Vector3(posx, 0, 0);
            letterList.Add(letter.transform as RectTransform);
        }
    }

    public void ShowLetter()
    {
        for (int i = 0; i < letterList.Count; i++)
        {
            letterList[i].Find("ImageLetter").GetComponent<Image>().enabled = false;
        }
        // Hiding all glyphs first means the coroutine reveals every letter, including ones already
        // hinted.
        StartCoroutine(DelayShowLetter());
    }

    IEnumerator DelayShowLetter()
    {
        for (int i = 0; i < letterList.Count; i++)
        {
            letterList[i].Find("turnEffect1").gameObject.SetActive(true);
            letterList[i].Find("turnEffect2").gameObject.SetActive(true);
            StartCoroutine(ShowLetterAtIndex(i));
            // Reveals start 0.1 s apart and each takes 0.3 s, so they overlap.
            yield return new WaitForSeconds(0.1F);
        }
    }

    public void HintLetter(int posIndex)
    {
        // An index one past the last tile reveals the whole word instead of a single letter.
        if (posIndex == letterList.Count)
        {
            ShowLetter();
            return;
        }
        letterList[posIndex].Find("turnEffect1").gameObject.SetActive(true);
        letterList[posIndex].Find("turnEffect2").gameObject.SetActive(true);
        StartCoroutine(ShowLetterAtIndex(posIndex));
    }

    IEnumerator ShowLetterAtIndex(int posIndex)
    {
        yield return new WaitForSeconds(0.3f);
        int skinId = GameManager.Instance.gameSaved.skinId;
        string path = "Letter/";
        // Skin 1002 loads from a different folder, and skin 1005 uses sprite group 1004 where the
        // others use 1001.
        if (skinId == 1002)
            path = "WordLetter/";
        Image letterImg = letterList[posIndex].Find("ImageLetter").GetComponent<Image>();
        letterList[posIndex].Find("ImageStar").gameObject.SetActive(false);
        letterImg.enabled = true;
        if(skinId == 1005)
            letterImg.sprite = ResourceManager.Instance.GetSprite(path + wordString[posIndex], 1004);
        else
            letterImg.sprite = ResourceManager.Instance.GetSprite(path + wordString[posIndex], 1001);
        // The glyph takes its sprite's own pixel size rather than the tile's size.
        letterImg.SetNativeSize();
        letterList[posIndex].Find("turnEffect1").gameObject.SetActive(false);
        letterList[posIndex].Find("turnEffect2").gameObject.SetActive(false);
    }

    public Vector3 GetLetterPosition(int posIndex)
    {
        return letterList[posIndex].localPosition;
    }

    public Vector2 GetLetterSize()
    {
        return letterSize;
    }
}
