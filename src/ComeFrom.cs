/// <summary>
/// 判断玩家从哪里进入关卡
/// </summary>
public enum ComeFrom
{
	//玩家本次从玩玩家界面开始游戏
    play, 
	//玩家本次从每日界面开始游戏
    daily,
	//玩家本次从新玩法界面开始游戏
	playNew
}
