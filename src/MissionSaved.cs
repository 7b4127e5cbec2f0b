/*
 * Player mission progress saved as JSON: claimed mission ids and completion totals for each type.
 */
using System.Collections.Generic;

public class MissionSaved
{
    public List<string> receivingData = new List<string>();

    public Dictionary<string, int> finishedData = new Dictionary<string, int>();
}
