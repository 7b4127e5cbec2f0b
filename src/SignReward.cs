using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SignReward window: shows rewards given as "type,amount" strings (type 11 is coins).
/// </summary>
public class SignReward : MonoBehaviour
{
    public static SignReward Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowReward(List<string> rewards)
    {
    }
}
