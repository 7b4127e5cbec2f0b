using UnityEngine;

/// <summary>
/// The Skin screen.
/// </summary>
public class SkinManager : MonoBehaviour
{
    public static SkinManager Instance;

    void Awake()
    {
        Instance = this;
    }
}
