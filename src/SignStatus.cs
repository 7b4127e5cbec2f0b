public enum SignStatus
{
    /// <summary>
    /// First member, so a field never assigned reads as NOSignIn.
    /// </summary>
    NOSignIn,//未签到
	SignEnabled,//可签到，且补签需两个点以上
	Signed,//已签到
    Remedy//补签
}
