using System;
using UnityEngine;

/// <summary>
/// Holds one pack row and, while the pack is open, its level rows.
/// </summary>
public class ContainerManager : MonoBehaviour
{
    [NonSerialized]
    public PackItem packItem;
}
