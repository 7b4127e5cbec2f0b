/*
 * Lists the saved bonus words in a window, using the new play mode's list when that screen is
 * active and the classic list otherwise. One prefab item per word is laid out in a three-column
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWordManager : MonoBehaviour
{
    public Text tipText;
    public RectTransform panelWords;

    void Start()
    {
        OnInit();
    }

    void OnInit(){
        List<string> extraWords = GameManager.Instance.gameSaved.extraWord;
        if(PlayNewPlayManager.Instance && PlayNewPlayManager.Instance.gameObject.activeSelf){
            extraWords = GameManager.Instance.gameSaved.playNewExtraWord;
        }
        transform.Find("TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetString("bonus_words");
        transform.Find("ButtonClose/Text").GetComponent<Text>().text = LanguageManager.Instance.GetString("close");
        // An empty list only shows the first tip text and creates no items.
        if (extraWords.Count == 0)
        {
            tipText.text = LanguageManager.Instance.GetString("bonus_words_title1");
        }
        else
        {
            tipText.text = LanguageManager.Instance.GetString("bonus_words_title2");
            string[] extraWordsArr = extraWords.ToArray();
            float startX = -245;
            float itemOffsetPadding = 25;
            float itemOffsetY = 0;
            for (int i = 0; i < extraWordsArr.Length; i++)
            {
                GameObject item = Instantiate(Resources.Load("Prefabs/ExtraWordItem"), panelWords) as GameObject;
                item.transform.localScale = Vector3.one;
                item.name = "word" + i.ToString();
                item.transform.Find("Text").GetComponent<Text>().text = extraWordsArr[i];
                // i / 3 is integer division, so item 4 is row 1, column 1: y = 188 - 94 = 94 and x
                // = -245 + 1 * (25 + 220) = 0. Rows step down 94 units and columns 245 units, with
                // no limit on the number of rows.
                itemOffsetY = 188 - Mathf.Floor(i / 3) * 94;
                item.transform.localPosition = new Vector3(startX + (i - 3 * Mathf.Floor(i / 3)) * (itemOffsetPadding + 220), itemOffsetY, 0f);
            }
        }
    }

    public void OnClickCloseButton()
    {
        WindowManager.Instance.CloseWindow(WindowName.extraWord);
    }
}
