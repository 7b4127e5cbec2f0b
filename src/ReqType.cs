/// <summary>
/// The eight request kinds, covering signing, mail, missions and the 72-hour claim.
/// </summary>
public enum ReqType
{
    GetSign,
    SendSign,
    GetMail,
    ReadMail,
    GetMissions,
    TriggerMission,
    ClaimMissionReward,
    ClaimHours72
}
