using UnityEngine;

/// <summary>
/// The chapters screen of the classic mode.
/// </summary>
public class PackManager : MonoBehaviour
{
    public static PackManager Instance;

    void Awake()
    {
        Instance = this;
    }
}
