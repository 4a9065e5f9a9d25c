using System;

//Masterの該当クラスと同じデータを持つ
//プレイヤーランク
[Serializable]
public class PlayerRankData {
	public int 		rankID;				//ランクID	
	
	public int		totalEXP;			//累積経験値
	public int		maxCost;			//最大配置コスト
	public int		maxStamina;			//最大スタミナ
	public int		maxFriend;			//最大フレンド数
	public int		recoverTime;		//ライフ回復秒数
}
