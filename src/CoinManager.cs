/*
 * Builds a gold counter from the CoinAdd prefab, anchored to the top left of this object, whose
 * button opens the shop window. ReloadCoin rewrites the counter from the saved gold, shows a
 * floating "+num" label and refreshes any active play headers. It needs Start to have run first,
 * since coinAddRect is set only in LoadUI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CoinManager : MonoBehaviour
{
    private RectTransform coinAddRect;
    void Start()
    {
        LoadUI();
    }

    void LoadUI()
    {
        string path = "Prefabs/CoinAdd";
        GameObject coinAddPrefab = Resources.Load(path) as GameObject;
        GameObject coinAddObj = Instantiate(coinAddPrefab, transform);
        coinAddObj.transform.localScale = Vector3.one;

        (coinAddObj.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        (coinAddObj.transform as RectTransform).SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        
        // Width is scaled to a height of 1920 units: a 1080x1920 screen gives 1080, so x becomes
        // -(540 - 220) = -320.
        float screenWidth = Screen.width * 1920f / Screen.height;
        screenWidth = screenWidth * 0.5f - 220f;
        coinAddObj.transform.localPosition = new Vector3(-screenWidth, 892, 0);

        coinAddRect = coinAddObj.transform as RectTransform;
        coinAddRect.Find("ButtonCoin").GetComponent<Button>().onClick.AddListener(() =>
        {
            WindowManager.Instance.OpenWindow(WindowName.shop);
        });
        coinAddRect.Find("ButtonCoin/Text").GetComponent<Text>().text = GameManager.Instance.gameSaved.gold.ToString();
    }

    public void ReloadCoin(int num)
    {
        coinAddRect.Find("ButtonCoin/Text").GetComponent<Text>().text = GameManager.Instance.gameSaved.gold.ToString();
        AddCoinEffect(num);
    }

    void AddCoinEffect(int num)
    {
        Transform addTextObj = coinAddRect.Find("TextAdd");
        // Positive values get " + ", negatives keep their minus sign and 0 shows "0".
        addTextObj.GetComponent<Text>().text = (num > 0 ? " + " : string.Empty) + num;
        addTextObj.gameObject.SetActive(true);

        float screenWidth = Screen.width * 1920f / Screen.height;
        screenWidth = screenWidth * 0.5f - 200f;
        (addTextObj.transform as RectTransform).localPosition = new Vector3(-screenWidth, -10, 0);
        // The label rises to y 60 over about 20 frames' time, then hides until the next call.
        addTextObj.transform.DOLocalMoveY(60, 20f * Time.deltaTime).OnComplete(() =>
        {
            addTextObj.gameObject.SetActive(false);
        });

        if (PlayHeaderManager.Instance != null && PlayHeaderManager.Instance.gameObject.activeSelf)
        {
            PlayHeaderManager.Instance.RefreshCoin();
        }

        if (DailyPlayHeaderManager.Instance != null && DailyPlayHeaderManager.Instance.gameObject.activeSelf)
        {
            DailyPlayHeaderManager.Instance.RefreshCoin();
        }
    }

}
