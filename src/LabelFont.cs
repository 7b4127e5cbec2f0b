/*
 * Sets the Text font on this object to one loaded from Resources in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
//设置label字体
public class LabelFont : MonoBehaviour
{
    void OnEnable()
    {
    }
    void Awake()
    {
        transform.GetComponent<Text>().font = Resources.Load<Font>("Font/方正粗圆简体");
    }
}
