/*
 * Lays out one answer word as a row or column of letter tiles taken from a pool, records which
 * grid cell each letter sits in, and reveals letters with a flip effect. OnInit must run before
 * the first build because it creates the pool from the worletter template, and wordItem must be
 * set before each CreateWordLetter. Letters are revealed by coroutines, one by one or singly as
 * hints, with sprites chosen by the saved skin id.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayNewWordManager : MonoBehaviour
{
    /// <summary>
    /// Maps a grid cell key "x-y" to the index of its letter in the word.
    /// </summary>
    public Dictionary<string, int> lettersPos = new Dictionary<string, int>();
    public Dictionary<string, bool> hitPos = new Dictionary<string, bool>();
    public PlayNewWordItem wordItem = new PlayNewWordItem();
    public GameObject worletter;
    /// <summary>
    /// On-screen side of a tile; each tile is scaled by letterLength / letterSize.x.
    /// </summary>
    public float letterLength;
    public float space = 8f;

    private GameObjectPool _letterPool;
    
    public Vector2 letterSize = Vector2.zero;
    private List<RectTransform> letterList = new List<RectTransform>();
    
    private string wordString = string.Empty;

    public void OnInit()
    {
        _letterPool = new GameObjectPool(worletter);
        worletter.SetActive(false);
    }

    /// <summary>
    /// Turning the object off destroys the tiles, starts an empty tile pool and nulls wordItem, so
    /// wordItem must be set again before the next CreateWordLetter.
    /// </summary>
    private void OnDisable()
    {
        ClearData();
    }

    private void ClearData()
    {
        // The tiles are destroyed below, so none of them may be lent again.
        if (_letterPool != null)
        {
            _letterPool = new GameObjectPool(worletter);
        }
        if (letterList.Count > 0)
        {
            for (int i = 0; i < letterList.Count; i++)
            {
                Destroy(letterList[i].gameObject);
            }
        }
        wordItem = null;
        letterList.Clear();
        lettersPos.Clear();
        hitPos.Clear();
        wordString = string.Empty;
    }

    /// <summary>
    /// Tile i is centred at (letterLength + space) × i − half the word width + half a tile.
    /// Example: tile 80, space 8, width 400 → tile 0 at −160 and tile 1 at −72. Horizontal words
    /// step x up by one cell per letter. Vertical words step y down, so the first letter sits at
    /// the top. Each new tile starts transparent and fades in.
    /// </summary>
    public void CreateWordLetter()
    {
        if (letterList != null && letterList.Count != 0)
        {
            // The word being built survives the clear.
            PlayNewWordItem item = wordItem;
            ClearData();
            wordItem = item;
        }

        wordString = wordItem.word;
        int x = wordItem.answer.x;
        int y = wordItem.answer.y;
        for (int i = 0; i < wordString.Length; i++)
        {
            GameObject letterItem = _letterPool.Borrow();
            letterItem.name = wordString[i].ToString();
            letterItem.transform.SetParent(wordItem.wordGo.transform);
            letterItem.transform.localScale = Vector3.one * letterLength / letterSize.x;
            letterItem.GetComponent<Image>().enabled = true;
            letterItem.GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite("play_word_bg", 1001);
            letterItem.transform.Find("ImageLetter").GetComponent<Image>().enabled = false;
            letterItem.transform.Find("ImageLetter").transform.localScale = Vector3.one * 0.9f;
            letterItem.SetActive(true);
            letterItem.transform.Find("ImageStar").gameObject.SetActive(false);

            letterItem.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            letterItem.GetComponent<Image>().DOFade(1f, 20*Time.deltaTime);
            if (wordItem.answer.direction == AnswerDirection.left_right)
            {
                float curWidth = (letterLength + space) * i - (wordItem.wordGo.transform as RectTransform).sizeDelta.x * 0.5f + letterLength * 0.5f;
                letterItem.transform.localPosition = new Vector3(curWidth, 0f, 0f);
                lettersPos.Add(string.Format("{0}-{1}", x, y), i);
                x++;
            }
            else
            {
                float curHeight = (letterLength + space) * (wordString.Length - 1 - i) - (wordItem.wordGo.transform as RectTransform).sizeDelta.y * 0.5f + letterLength * 0.5f;
                letterItem.transform.localPosition = new Vector3(0f, curHeight, 0f);
                lettersPos.Add(string.Format("{0}-{1}", x, y), i);
                y--;
            }
            letterList.Add(letterItem.transform as RectTransform);
        }
    }

    /// <summary>
    /// Hides every letter, then flips them in turn through DelayShowLetter.
    /// </summary>
    public void ShowLetter()
    {
        for (int i = 0; i < letterList.Count; i++)
        {
            letterList[i].Find("ImageLetter").GetComponent<Image>().enabled = false;
        }
        StartCoroutine(DelayShowLetter());
    }

    /// <summary>
    /// Starts one flip every 0.1 s, and each letter appears 0.3 s after its flip starts.
    /// </summary>
    private IEnumerator DelayShowLetter()
    {
        for (int i = 0; i < letterList.Count; i++)
        {
            letterList[i].Find("turnEffect1").gameObject.SetActive(true);
            letterList[i].Find("turnEffect2").gameObject.SetActive(true);
            StartCoroutine(ShowLetterAtIndex(i));
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Skin 1002 loads from WordLetter/ and every other skin from Letter/; skin 1005 takes its
    /// letter sprites from set 1004 and the rest from 1001.
    /// </summary>
    private IEnumerator ShowLetterAtIndex(int posIndex)
    {
        yield return new WaitForSeconds(0.3f);
        int skinId = GameManager.Instance.gameSaved.skinId;
        string path = "Letter/";
        if (skinId == 1002)
        {
            path = "WordLetter/";
        }

        Image letterImg = letterList[posIndex].Find("ImageLetter").GetComponent<Image>();
        letterList[posIndex].Find("ImageStar").gameObject.SetActive(false);
        letterImg.enabled = true;
        if (skinId == 1005)
        {
            letterImg.sprite = ResourceManager.Instance.GetSprite(path + wordString[posIndex], 1004);
        }
        else
        {
            letterImg.sprite = ResourceManager.Instance.GetSprite(path + wordString[posIndex], 1001);
        }
        letterImg.SetNativeSize();
        letterList[posIndex].Find("turnEffect1").gameObject.SetActive(false);
        letterList[posIndex].Find("turnEffect2").gameObject.SetActive(false);
    }

    /// <summary>
    /// An index equal to the letter count reveals the whole word. Any other index must name an
    /// existing tile (0 to count − 1).
    /// </summary>
    public void HintLetter(int posIndex)
    {
        if(posIndex == letterList.Count)
        {
            ShowLetter();
        }
        else
        {
            letterList[posIndex].Find("turnEffect1").gameObject.SetActive(true);
            letterList[posIndex].Find("turnEffect2").gameObject.SetActive(true);
            StartCoroutine(ShowLetterAtIndex(posIndex));
        }
    }

    public void HideLetterAtIndex(int posIndex)
    {
        letterList[posIndex].gameObject.SetActive(false);
    }
}
