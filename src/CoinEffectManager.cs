/*
 * Flies a stream of coin prefabs from startPos to endPos, one every 0.05 s, in this object's local
 * space. Each coin is destroyed on arrival and callBack runs once per coin, so a caller sees it 4
 * to 10 times. Only the last coin plays the coin sound.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinEffectManager : MonoBehaviour
{
    void Start()
    {
    }

    public void CoinEffect(Vector3 startPos, Vector3 endPos, Action callBack, int num = 10)
    {
        StartCoroutine(CoinEffect2(startPos, endPos, callBack, num));
    }

    IEnumerator CoinEffect2(Vector3 startPos, Vector3 endPos, Action callBack, int num = 10)
    {
        // Clamps the count to 4..10: 2 becomes 4 and 15 becomes 10.
        if (num > 10)
        {
            num = 10;
        }
        else if (num < 4)
        {
            num = 4;
        }

        float actTime = 20f * Time.deltaTime;
        for (int i = 0; i < num; i++)
        {
            GameObject obj = GetObj();
            obj.name = "coin" + i;
            obj.transform.localPosition = startPos;

            // Copied per iteration so each completion handler checks its own coin's index.
            int index = i;

            obj.transform.DOLocalMove(endPos, actTime).OnComplete(() =>
            {
                if (index == num - 1)
                {
                    AudioManager.Instance.Play(AudioType.EFFECT, AudioClipName.RECEIVE_COIN);
                }

                Destroy(obj);
                if (callBack != null)
                {
                    callBack();
                }
            });

            //每隔 0.05 秒出现一个金币，实现瀑布效果
            yield return new WaitForSeconds(0.05f);
        }
    }

    GameObject GetObj()
    {
        string path = "Prefabs/Coin";

        GameObject obj = Instantiate(Resources.Load(path), transform) as GameObject;
        obj.transform.localScale = Vector3.one;

        return obj;
    }
}
