/*
 * Ad show counters that ADManager stores as JSON in PlayerPrefs: totals, interrupted videos, and
 * per-position counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ADDataSave
{
    public int insertTotalCount;
    public int videoTotalCount;
    public int videoDiscontinueCount;
    public Dictionary<string, int> insertData = new Dictionary<string, int>();
    public Dictionary<string, int> videoData = new Dictionary<string, int>();
}
