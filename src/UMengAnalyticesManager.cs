using UnityEngine;
using Umeng;
/// <summary>
/// Singleton that forwards game events to Umeng Analytics and its GA API; callers go through
/// Instance.
/// </summary>
public class UMengAnalyticesManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it stays null for any script that reads it before this component has woken,
	/// and a second copy in a scene replaces it.
	/// </summary>
	public static UMengAnalyticesManager Instance;

	private void Awake ()
	{
		Instance = this;

	}

	// Use this for initialization
	void Start ()
	{
		DebugLog ("Start");
		// Start runs only after every Awake in the scene, so events sent from other scripts' Awake
		// reach the service before Analytics.Start.
		Analytics.Start ();

		Analytics.SetLogEnabled (false);
	}

	#region 埋点常规数据分析
	/// <summary>
	/// The event id strings below are the keys the analytics service groups by; renaming one begins
	/// a new series instead of continuing the old one.
	/// </summary>
	public void Login ()
	{
		Analytics.Event ("Login");
		DebugLog ("Login");
	}

	/// <summary>
	/// 进入界面
	/// </summary>
	public void PageBegin (string name)
	{
		// Pair each PageBegin with a PageEnd that passes the same name, so the service can match
		// the two calls.
		Analytics.PageBegin (name);
		DebugLog ("PageBegin: " + name);
	}

	/// <summary>
	/// //离开界面
	/// </summary>
	public void PageEnd (string name)
	{
		Analytics.PageEnd (name);
		DebugLog ("PageEnd: " + name);
	}

	/// <summary>
	/// 签到
	/// </summary>
	public void Sign (int dayIndex)
	{
		// The day index goes out as text, so day 3 arrives as the label "3".
		Analytics.Event ("sign", dayIndex.ToString ());
		DebugLog ("sign: " + dayIndex);
	}

	/// <summary>
	/// 领取每日乌龟
	/// </summary>
	public void DailyAddCoin (string levelId)
	{
		Analytics.Event ("daily_add_coin", levelId);
		DebugLog ("daily_add_coin: " + levelId);
	}

	/// <summary>
	/// 每日挑战登录
	/// </summary>
	public void DailySettingLogin ()
	{
		Analytics.Event ("daily_setting_login");
		DebugLog ("daily_setting_login");
	}

	/// <summary>
	/// 每日挑战 提示
	/// </summary>
	/// <param name="levelId">当前关卡ID</param>
	public void DailyHint (string levelId)
	{
		Analytics.Event ("daily_hint", levelId);
		DebugLog ("daily_hint: " + levelId);
	}

	/// <summary>
	/// 每日挑战视频提示
	/// </summary>
	public void AnalyticsDailyVideoHint (string levelId)
	{
		Analytics.Event ("daily_hint_video", levelId);
		DebugLog ("daily_hint_video: " + levelId);
	}

	/// <summary>
	/// 每日挑战完成关卡
	/// </summary>
	/// <param name="levelId">完成时关卡ID</param>
	public void DailyFinishLevel (string levelId)
	{
		Analytics.Event ("daily_finished_level", levelId);
		DebugLog ("daily_finished_level: " + levelId);
	}

	#endregion
	#region GA:收入及使用

	/// <summary>
	/// 登陆或是自动登录
	/// </summary>
	/// <param name="uid">用户ID</param>
	public void SetUserId (string uid)
	{
		DebugLog ("UserId" + uid);
		// Signs the profile in with GA and also sends the id as an event label, so it shows up in
		// both reports.
		GA.ProfileSignIn (uid);
		Analytics.Event ("UserId", uid);
	}

	public void SetUserLevel (int level)
	{
		DebugLog ("SetUserLevel: " + level);
		GA.SetUserLevel (level);
	}

	/// <summary>
	/// 游戏开始
	/// </summary>
	/// <param name="levelId">关卡Id</param>
	public void StartLevel (string levelId)
	{
		GA.StartLevel (levelId);
		DebugLog ("StartLevel: " + levelId);
	}

	/// <summary>
	/// 游戏结束
	/// </summary>
	/// <param name="levelId">关卡Id</param>
	public void FinishLevel (string levelId)
	{
		GA.FinishLevel (levelId);
		DebugLog ("FinishLevel: " + levelId);
	}

	/// <summary>
	/// 重置位置
	/// </summary>
	public void ResetPosition (string levelId)
	{
		// Counts one use at price 0; the item id string is all that tells these four helpers apart
		// in the GA usage report, so each must stay distinct.
		GA.Use ("1001", 1, 0);
		Analytics.Event ("reset_position", levelId);
		DebugLog ("reset_position: " + levelId);
	}

	/// <summary>
	/// 提示
	/// </summary>
	public void Hint (string levelId)
	{
		GA.Use ("1002", 1, 0);
		Analytics.Event ("hint", levelId);
		DebugLog ("hint: " + levelId);
	}

	/// <summary>
	/// 看视频提示
	/// </summary>
	public void VideoHint (string levelId)
	{
		GA.Use ("1003", 1, 0);
		Analytics.Event ("hint_video", levelId);
		DebugLog ("hint_video: " + levelId);
	}

	/// <summary>
	/// 找朋友求助
	/// </summary>
	public void Friend (string levelId)
	{
		GA.Use ("1004", 1, 0);
		Analytics.Event ("friend_help", levelId);
		DebugLog ("friend_help: " + levelId);
	}
	#endregion


	#region 其他收钱方式
	/// <summary>
	/// 玩界面免费拿乌龟入口
	/// </summary>
	/// <param name="levelId">当前关卡ID</param>
	public void PlayAddCoin (string levelId)
	{
		Analytics.Event ("play_add_coin", levelId);
		DebugLog ("play_add_coin: " + levelId);
	}

	/// <summary>
	/// 玩界面宝箱开启入口
	/// </summary>
	/// <param name="levelId">当前关卡ID</param>
	public void PlayBox (string levelId)
	{
		Analytics.Event ("play_box", levelId);
		DebugLog ("play_box: " + levelId);
	}

	/// <summary>
	/// 玩界面设置中登录函数
	/// </summary>
	public void PlaySettingLogin ()
	{
		DebugLog ("play_setting_login");
		Analytics.Event ("play_setting_login");
	}

	/// <summary>
	/// 玩界面设置中广告去除函数
	/// </summary>
	public void PlaySettingPack ()
	{
		DebugLog ("play_setting_Pack");
		Analytics.Event ("play_setting_Pack");
	}

	/// <summary>
	/// 玩界面设置中每日挑战函数
	/// </summary>
	public void PlaySettingDaily ()
	{
		DebugLog ("play_setting_Daily");
		Analytics.Event ("play_setting_Daily");
	}
	#endregion

	#region 广告相关
	/// <summary>
	/// 统计Admob插页广告数据
	/// </summary>
	/// <param name="pos">当前位置</param>
	public void AdmobInsertAD (string pos)
	{
		DebugLog ("Admob_interstitial: " + pos);
		Analytics.Event ("Admob_interstitial", pos);
	}

	/// <summary>
	/// 统计Admob视频广告数据
	/// </summary>
	/// <param name="pos">当前位置</param>
	public void AdmobVideoAd (string pos)
	{
		DebugLog ("Admob_video: " + pos);
		Analytics.Event ("Admob_video", pos);
	}

	/// <summary>
	/// 统计Admob视频广告点击数据
	/// </summary>
	/// <param name="pos">当前位置</param>
	public void AdmobVideoRewarded (string pos)
	{
		DebugLog ("Admob_video_Rewarded" + pos);
		Analytics.Event ("Admob_video_Rewarded", pos);
	}

	/// <summary>
	/// 统计Vungle插页广告数据
	/// </summary>
	/// <param name="pos">当前位置</param>
	public void VungleInsertAD (string pos)
	{
		DebugLog ("Vungle_interstitial: " + pos);
		Analytics.Event ("Vungle_interstitial", pos);
	}

	/// <summary>
	/// 统计Vungle视频广告数据
	/// </summary>
	/// <param name="pos">当前位置</param>
	public void VungleVideoAd (string pos)
	{
		DebugLog ("Vungle_video: " + pos);
		Analytics.Event ("Vungle_video", pos);
	}

	/// <summary>
	/// 统计Vungle视频广告点击数据
	/// </summary>
	/// <param name="pos">当前位置</param>
	public void VungleVideoRewarded (string pos)
	{
		DebugLog ("Vungle_video_Rewarded" + pos);
		Analytics.Event ("Vungle_video_Rewarded", pos);
	}
	#endregion


	#region 设置界面
	/// <summary>
	/// 统计点击开启声效按钮
	/// </summary>
	/// <param name="status">当前按钮状态 open开启close关闭</param>
	public void SoundEffect (string status)
	{
		DebugLog ("sound_effect:" + status);
		Analytics.Event ("sound_effect", status);
	}

	/// <summary>
	/// 统计点击开启音效
	/// </summary>
	/// <param name="status">当前按钮状态 open开启close关闭</param>
	public void Sound (string status)
	{
		DebugLog ("sound:" + status);
		Analytics.Event ("sound", status);
	}

	/// <summary>
	/// 统计切换语言
	/// </summary>
	/// <param name="lan">当前语言 ch简体中文en英文fra法国</param>
	public void Language (string lan)
	{
		DebugLog ("language:" + lan);
		Analytics.Event ("language", lan);
	}

	public void Rate ()
	{
		Analytics.Event ("rate_setting");
	}

	/// <summary>
	/// 统计点击Facebook的喜爱图标
	/// </summary>
	public void LikeFB ()
	{
		Analytics.Event ("LikeFB");
	}
	#endregion	

	#region 点击购买
	/// <summary>
	/// 点击购买去除拿乌龟
	/// </summary>
	/// <param name="productId">购买的产品ID</param>
	public void PayBegin (string productId)
	{
		DebugLog ("pay_begin:" + productId);
		Analytics.Event ("pay_begin", productId);
	}

	/// <summary>
	/// 购买去除拿乌龟成功
	/// </summary>
	/// <param name="productId">购买的产品ID</param>
	public void PaySuccess (string productId)
	{
		DebugLog ("pay_success:" + productId);
		Analytics.Event ("pay_success", productId);
	}

	/// <summary>
	/// 购买去除拿乌龟失败
	/// </summary>
	/// <param name="productId">购买的产品ID</param>
	public void PayFail (string productId)
	{
		DebugLog ("pay_fail:" + productId);
		Analytics.Event ("pay_fail", productId);
	}

	/// <summary>
	/// 购买去除拿乌龟失败具体原因
	/// </summary>
	/// <param name="msg">失败原因</param>
	public void PayFailReason (string msg)
	{
		DebugLog ("pay_fail_reason:" + msg);
		Analytics.Event ("pay_fail_reason", msg);
	}

	/// <summary>
	/// 统计支付及收据
	/// </summary>
	/// <param name="receipt">支付收据</param>
	public void Pay (double cash, int source, double coin, string receipt)
	{
		// GA.Pay gets only the amounts; the receipt travels as a separate event label.
		GA.Pay (cash, source, coin);
		Analytics.Event ("pay_receipt", receipt);
	}
	#endregion

	#region 获赠与消费
	/// <summary>
	/// 获赠游戏虚拟币
	/// </summary>
	/// <param name="coin">数量</param>
	/// <param name="source">来源渠道</param>
	public void Bonus (double coin, int source)
	{
		// A C# cast does not check the int, so a source value outside GA.BonusSource reaches GA
		// unchanged.
		GA.Bonus (coin, (GA.BonusSource)source);
	}

	/// <summary>
	/// 花费换取了游戏中其它虚拟物品
	/// 免费角色没有花费乌龟都可以使用
	/// 原来提示使用乌龟spendCoinsUseDiamond
	/// </summary>
	/// <param name="coin">用户消耗道具价格，以乌龟表示</param>
	/// <param name="pos">消耗道具的位置</param>
	public void UseCoin (int coin, string pos)
	{
		// The label joins position and price, so pos "shop" with coin 30 is sent as "shop, 30".
		Analytics.Event ("use_coin", string.Format ("{0}, {1}", pos, coin));
	}
	#endregion

	#region 任务统计，72小时统计，每日任务统计
	/// <summary>
	/// 任务统计
	/// </summary>
	/// <param name="missionId">任务Id</param>
	public void Mission (string missionId)
	{
		Analytics.Event ("mission", missionId);
		DebugLog ("mission: " + missionId);
	}

	/// <summary>
	/// 72小时开始计时
	/// </summary>
	public void Hours72Begin (string time)
	{
		Analytics.Event ("hours72_begin", time);
		DebugLog ("hours72_begin: " + time);
	}

	/// <summary>
	/// 72小时获取奖励统计
	/// </summary>
	/// <param name="hType">hType类型</param>
	/// <param name="level">72小时奖励关卡</param>
	public void Hours72GetReward (Hours72Type hType, int level)
	{
		// Any type other than level is reported as a coin reward.
		if (hType == Hours72Type.level) {
			Analytics.Event ("hours72_level", level.ToString ());
			DebugLog ("hours72_level: " + level);
		} else {
			Analytics.Event ("hours72_coin", level.ToString ());
			DebugLog ("hours72_coin: " + level);
		}
	}

	/// <summary>
	/// 领取每日任务奖励
	/// </summary>
	/// <param name="taskId">任务ID</param>
	public void DailyTask (string taskId)
	{
		Analytics.Event ("daily_task", taskId);
		DebugLog ("DailyTask: " + taskId);
	}
	#endregion

	#region 每日挑战引流
	/// <summary>
	/// 游戏完成引流界面
	/// </summary>
	public void DailyChallengeGuide ()
	{
		Analytics.Event ("daily_challenge_guide");
		DebugLog ("DailyChallengeGuide");
	}

	/// <summary>
	/// 游戏完成引流界面试玩
	/// </summary>
	public void DailyChallengeGuideTry ()
	{
		Analytics.Event ("daily_challenge_guide_try");
		DebugLog ("daily_challenge_guide_try");
	}
	#endregion

	#region 乌龟获取渠道

	/// <summary>
	/// //乌龟获取入口
	/// </summary>
	public void CoinSource ()
	{
		// The overload without an argument logs the panel opening; the one with a button name logs
		// which entry was used.
		Analytics.Event ("coin_source_open");
		DebugLog ("coin_source_open");
	}

	/// <summary>
	/// 统计乌龟获取渠道入口按钮
	/// </summary>
	/// <param name="btnName">按钮统计名称</param>
	public void CoinSource (string btnName)
	{
		Analytics.Event ("coin_source_btn", btnName);
		DebugLog ("coin_source_btn: " + btnName);
	}

	/// <summary>
	/// 关闭乌龟获取渠道
	/// </summary>
	public void CoinSourceClose ()
	{
		Analytics.Event ("coin_source_close");
		DebugLog ("coin_source_close");
	}

	#endregion

	#region 新玩法统计
	/// <summary>
	/// 新玩法关卡开始
	/// </summary>
	/// <param name="levelId">新玩法关卡名称</param>
	public void PlayNewLevelStart (string levelId)
	{
		// These event ids do not follow the method names; reports look for the ids, not the names.
		Analytics.Event ("wordcross_level_start", levelId);
		DebugLog ("wordcross_level_start: " + levelId);
	}

	/// <summary>
	/// 新玩法关卡结束
	/// </summary>
	/// <param name="levelId">新玩法关卡名称</param>
	public void PlayNewLevelEnd (string levelId)
	{
		Analytics.Event ("wordcross_level_end", levelId);
		DebugLog ("wordcross_level_end: " + levelId);
	}
	#endregion

	public void DebugLog (string s)
	{
	}
}
