using UnityEngine;

/// <summary>
/// Values follow declaration order, so new entries belong at the end to keep existing values
/// unchanged.
/// </summary>
public enum ClassName
{
    GameManager,//APP总管理
    LoginBottomBtnManager,//界面登陆并管理底部的切换界面按钮
    LanguageManager,//语言自动切换
    ResourceManager,//Resource加载资源管理
    AdmobBannerAds,//banner广告
    AdmobInterstitialAds,//Admob插页式广告
    AdmobVideoAds,//Admob视频广告
    Dummy,//虚拟角色
    DailyManager,//每日挑战界面
    WindowManager,//窗口管理器
    SkinManager,//英雄皮肤管理器
    ADManager,//广告管理
    SignManager,//签到
    Request,
	FirebaseManager,//FB分析
	UMengAnalyticesManager,//友盟分析
	PlayManager,//玩界面
	MissionDataManager,
	DailyTaskDataManager

}
