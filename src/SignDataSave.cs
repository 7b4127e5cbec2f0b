using System;

/// <summary>
/// Saved sign-in state under "sign_saved_data_key": signInfo[i] is 1 once day i + 1 is signed.
/// </summary>
public class SignDataSave
{
    public DateTime startTime;
    public int[] signInfo;
    public int totalSignDays;
}
