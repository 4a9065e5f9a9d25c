/*
 * Holds short support lines for six characters across twenty-one in-game situations and hands one
 * back on request. The outer object keeps one MessageData per CharacterId, and each MessageData
 * keeps one StateMessageData per MessageState, so a line is found through two list indexes equal
 * to the enum values. Lines come in through the AddMessage overloads, either from the speech
 * master table via CreateMessage or from the fixed set in CreateDebugMessage. The "<user_name>"
 * placeholder is swapped for the player's name as each line is stored. GetMessage picks one stored
 * line at random and reports the priority last stored for that character and state; one overload
 * first asks the speech master for a mission-specific line and falls back to the stored lines only
 * when none is found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entries are only appended and never removed, so calling CreateMessage or CreateDebugMessage a
/// second time stores every line again alongside the first copy.
/// </summary>
public class PSY_SupportMessage
{
	/// <summary>
	/// Builds the two-level store up front so later calls can index by (int)charaId without ever
	/// growing the list.
	/// </summary>
	public PSY_SupportMessage()
	{
		// The literal 6 equals CharacterId.MAX; the range checks in AddMessage and GetMessage rely
		// on exactly this many slots existing, so a new CharacterId member needs this count raised
		// too.
		for (int index = 0; index < 6; ++index)
			this.messageData.Add(new PSY_SupportMessage.MessageData());
	}

	/// <summary>
	/// Integer entry point used by CreateMessage. The cast to CharacterId is unchecked, so a value
	/// such as 9 becomes CharacterId 9 and is then dropped by the range check in the enum overload
	/// rather than failing here.
	/// </summary>
	public void AddMessage(int charaId, PSY_SupportMessage.MessageState state, int priority, string message)
	{
		this.AddMessage((PSY_SupportMessage.CharacterId)charaId, state, priority, message);
	}

	/// <summary>
	/// Wraps a single line in a new one-element list so that every add funnels into the list
	/// overload and shares its checks.
	/// </summary>
	public void AddMessage(PSY_SupportMessage.CharacterId charaId, PSY_SupportMessage.MessageState state, int priority, string message)
	{
		List<string> messageList = new List<string>();
		messageList.Add(message);
		this.AddMessage(charaId, state, priority, messageList);
	}

	/// <summary>
	/// Silently ignores a charaId outside 0 to 5. The state is not checked here but one level down
	/// in MessageData.AddMessage, which likewise ignores an out-of-range state, so a bad call of
	/// either kind stores nothing and raises nothing.
	/// </summary>
	public void AddMessage(PSY_SupportMessage.CharacterId charaId, PSY_SupportMessage.MessageState state, int priority, List<string> messageList)
	{
		if (charaId < PSY_SupportMessage.CharacterId.TSUNEMORI || charaId >= PSY_SupportMessage.CharacterId.MAX)
			return;
		// Appends to this character's slot; the priority passed here replaces whatever priority
		// that character and state held before.
		this.messageData[(int)charaId].AddMessage(state, priority, messageList);
	}

	/// <summary>
	/// Returns a random stored line for one character and state, with priority set to that state's
	/// stored priority. An out-of-range id or state yields an empty string and priority 0. A valid
	/// pair with no lines also yields an empty string, but the stored priority (0 unless AddMessage
	/// set one) is still reported.
	/// </summary>
	public string GetMessage(int charaId, PSY_SupportMessage.MessageState state, out int priority)
	{
		// Assigned before the range check because an out parameter must be set on every return
		// path.
		priority = 0;
		if (charaId < 0 || charaId >= 6 || (state < PSY_SupportMessage.MessageState.NEGOTIATION_UNDER || state >= PSY_SupportMessage.MessageState.MAX))
			return string.Empty;
		// Priority and line are read from the same slot, so they always belong to the same
		// character and state.
		priority = this.messageData[charaId].GetPriority(state);
		return this.messageData[charaId].GetMessage(state);
	}

	/// <summary>
	/// Variant that prefers the speech master. cmCharaId is both input and output, and
	/// bCommuication reports which source answered. If the master has an entry for this state and
	/// the currently played mission, bCommuication becomes true, and priority and cmCharaId are
	/// taken from that entry. Its text is returned with the placeholder replaced. Otherwise
	/// cmCharaId is left as passed in, and the stored lines for that character are used.
	/// </summary>
	public string GetMessage(PSY_SupportMessage.MessageState state, out int priority, ref int cmCharaId, ref bool bCommuication)
	{
		// Both outputs are reset first, so an early return reports no line, priority 0 and no
		// master match.
		priority = 0;
		bCommuication = false;
		// cmCharaId is validated here, before the master lookup, because the fallback at the end
		// indexes messageData with it; an id that the master entry later supplies is not
		// range-checked by this method.
		if (cmCharaId < 0 || cmCharaId >= 6 || (state < PSY_SupportMessage.MessageState.NEGOTIATION_UNDER || state >= PSY_SupportMessage.MessageState.MAX))
			return string.Empty;
		// The lookup key is the state's integer value together with the mission id from
		// MissionDataManager, so the same state can yield different lines in different missions.
		SpeechMaster speechMaster = Singleton<MasterDataManager>.Instance.GetSpeechMaster((int)state, Singleton<MissionDataManager>.Instance.Core.PlayedMissionId);
		if (speechMaster != null)
		{
			bCommuication = true;
			priority = speechMaster.priority;
			// The caller's character id is overwritten with the index derived from the master
			// entry, which tells the caller which character speaks the returned line.
			cmCharaId = PSY_CommonUtility.SafeCharacterIdToIndex(speechMaster.character_id);
			// Here the placeholder is replaced at read time with the player's current name,
			// whereas stored lines had it replaced when they were added.
			return speechMaster.message.Replace("<user_name>", Singleton<PlayerDataManager>.Instance.Player.Name);
		}
		// Fallback when the master has no entry: the same random pick as the int overload, for the
		// character id the caller passed in.
		priority = this.messageData[cmCharaId].GetPriority(state);
		return this.messageData[cmCharaId].GetMessage(state);
	}

	/// <summary>
	/// Loads every speech master entry into the stored lines and returns true. If the master list
	/// is null or empty, it returns false without touching anything. Existing lines are kept, so a
	/// second call appends every entry again.
	/// </summary>
	public bool CreateMessage()
	{
		if (Singleton<MasterDataManager>.Instance.SpeechMaster == null || Singleton<MasterDataManager>.Instance.SpeechMaster.Count <= 0)
			return false;
		// Each entry's situation is cast straight to MessageState, and its character_id goes
		// through SafeCharacterIdToIndex. Entries whose values fall outside the enum ranges are
		// skipped by the AddMessage checks instead of raising. Lines of the same character and
		// situation accumulate in table order, and the priority of the last such entry is the one
		// kept.
		foreach (SpeechMaster speechMaster in Singleton<MasterDataManager>.Instance.SpeechMaster)
			this.AddMessage(PSY_CommonUtility.SafeCharacterIdToIndex(speechMaster.character_id), (PSY_SupportMessage.MessageState)speechMaster.situation, speechMaster.priority, speechMaster.message);
		return true;
	}

	/// <summary>
	/// Fills the store with a fixed set of lines that does not depend on the master table. Each of
	/// the six characters gets a line for every one of the 21 states, with two lines each for
	/// NEGOTIATION_UNDER, NEGOTIATION_OVER, MISSION_START, MISSION_FAIL and ZONE_MOVE. Each state
	/// uses the same priority number for every character. The paired calls pass equal priorities,
	/// so the overwrite in MessageData.AddMessage leaves the value unchanged.
	/// </summary>
	public void CreateDebugMessage()
	{
		// TSUNEMORI block: 26 calls covering the states in MessageState order, and each later
		// character block repeats this order and these priorities.
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "慎重に選びましょう");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "ドミネーターだけが手段とは限らない\nまだ彼らを救える方法はあるわ");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "もう話を聞いてくれそうにありません……");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "執行します！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SHOT_MISS, 11055, "落ち着いて！\nしっかり照準を合わせるのよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.MISSION_START, 10970, "ブリーフィング通り、よろしくお願いします");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.MISSION_START, 10970, "犯人を追うわ！\u3000急いで！");
		// The placeholder in this line is replaced by the player's name inside
		// MessageData.AddMessage, so the stored text no longer contains it.
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.MISSION_CLEAR, 10990, "<user_name>監視官のおかげです！\nありがとうございました！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "作戦変更ね\n次は確実に仕留めます");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "下がってください\nあとは私が引き受けます");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT, 11060, "ドミネーターを向けるべき相手かどうか……\nそれを考えるのも選択肢のひとつだわ");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT, 11070, "しっかり！\u3000相手はまだこちらを狙ってるわ\nなんとか持ちこたえるのよ!!");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.FIGHTING_START, 11120, "来たわよ！\u3000全てがドミネーター頼み、\nというわけにはいかないみたいね！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN, 11130, "今よ！\u3000対象を確保！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SCAN_START, 11111, "ドミネーターでの執行だけが正しいとは\n限らない……。判断を見誤らないで……！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SCAN_OVER_300, 11080, "待って！「交渉」で犯罪係数を抑えることが\nできるかもしれない！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SCAN_UNDER_300, 11110, "対象の犯罪係数が上がらないうちに\nパラライザーで執行して！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SHOT_HIT_ELM, 11050, "本当は……本当はこんなところで\nこれを使うべきじゃない……");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SHOT_HIT_PRR, 11040, "執行完了！\u3000次の対象に備えて！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.SHOT_HIT_DCP, 11030, "これだけは使いたくなかった……。けど、\nこのまま対象を見逃すわけにはいかない！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.ALERT_BATTERY, 11000, "慎重に！\u3000タイミングが大事よ\nここで外すわけにはいかない……！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.ALERT_LIFE, 11010, "無理はしないで！\u3000相手の動きを見定めて、\n攻撃を「回避」して！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.ALERT_TIMELIMIT, 11020, "え……！？\u3000時間が……\n一体どうすれば……");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE, 10140, "アンダー300……今よ！\n執行します！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "慎重に進みます！\u3000用心して！");
		this.AddMessage(PSY_SupportMessage.CharacterId.TSUNEMORI, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "<user_name>監視官！\n油断は禁物よ！");
		// GINOZA block, same 26-call layout as the block above.
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "下手に刺激をするなよ？");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "……よし。しくじるなよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "これ以上は時間の無駄だな");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "一瞬の状況判断が命取りになる\n執行だ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SHOT_MISS, 11055, "おい！\u3000なにやってる！\n次こそは対象にしっかり狙いを定めるんだ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.MISSION_START, 10970, "人格破綻者に容赦はいらん\n排除しろ");
		// Placeholder in the middle of a line; substitution replaces it wherever it sits in the
		// text.
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.MISSION_START, 10970, "行くぞ、\n<user_name>監視官を援護する！");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.MISSION_CLEAR, 10990, "よくやった。ただ、奴らはこんなもんじゃ、\nくたばらない。覚悟しておけ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "災難だったな\n次は慎重に行こう");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "もう下がれ。君の状況判断については、\nあとで報告してもらう");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT, 11060, "よし、それでいい。無茶はするな");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT, 11070, "おい、大丈夫か！？\u3000敵から目を逸らすなよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.FIGHTING_START, 11120, "まさか肉弾戦になるとは……かかってこい！");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN, 11130, "……！！\n敵が眠ってる今がチャンスだ！\u3000急げ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SCAN_START, 11111, "サイマティックスキャンは誤魔化せない\nシビュラが下す判定に従え");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SCAN_OVER_300, 11080, "犯罪係数300超えか……\n厄介なことになる前に早く仕留めるんだ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SCAN_UNDER_300, 11110, "逃げられるなんて思うなよ……？");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SHOT_HIT_ELM, 11050, "ふん……粉々に砕け散るんだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SHOT_HIT_PRR, 11040, "悪いが確実に仕留めさせてもらう");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.SHOT_HIT_DCP, 11030, "コイツの威力を思い知るんだな……！");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.ALERT_BATTERY, 11000, "ちょっと待て。残弾数に気をつけろ\n次で敵を確実に仕留めるぞ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.ALERT_LIFE, 11010, "くそッ…！\u3000しぶといもんだな……\nそろそろ本気でいかないとこっちがまずいぞ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.ALERT_TIMELIMIT, 11020, "おい、時間がかかりすぎだ\n悠長にやっていれば、こちらがやられるぞ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE, 10140, "犯罪係数が下がったな\nふん、運がいいやつだ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "よし！\u3000まだ気を抜くなよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.GINOZA, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "まだいるのか！？\nくそッ……キリがないな……");
		// MASAOKA block, same layout; none of its lines contain the placeholder, but each add
		// still reads the player's name.
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "理詰めのセオリーじゃいかんわな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "なぁに難しく考えることはない\nただ撃つだけが芸じゃないってことだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "頭に血がのぼっちまってもう無理だな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "人の話なんざ、聞く耳持たんってか\nやるしかないな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SHOT_MISS, 11055, "外れちまったなぁ\nまぁ、そう緊張しなさんな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.MISSION_START, 10970, "さ、給料分の仕事をしようかね\n監視官どの");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.MISSION_START, 10970, "そんじゃ、ま、行こうかね");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.MISSION_CLEAR, 10990, "おつかれさん\n次もよろしく頼むよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "言っとくが、明日は我が身だぞ\n気をつけろ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "まぁ、あとは任せとけ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT, 11060, "そうそう、「逃げるが勝ち」って言葉も\n場合によっちゃ大事なことさ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT, 11070, "おっと……だいぶてこずってるようだが……\n平気か？");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.FIGHTING_START, 11120, "格闘で俺に勝とうなんざ、\nウン百年早い……ってな！");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN, 11130, "おやー、お相手はお休みの時間のようで\nま、あとは祈っとけってな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SCAN_START, 11111, "アンダー300ならすぐに眠らせて確保だ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SCAN_OVER_300, 11080, "こりゃドエライ数値になっちまってんな……");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SCAN_UNDER_300, 11110, "さーて、とりあえず全員気絶させたら\n連行すんぞー");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SHOT_HIT_ELM, 11050, "まぁ、見慣れてるとはいえ、こういうのは\nあんまり気分のいいもんじゃあないな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SHOT_HIT_PRR, 11040, "執行完了……っと\nこいつらは早速セラピー送りだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.SHOT_HIT_DCP, 11030, "こいつの出番ってわけか\n敵はヤバいやつらだ、油断するなよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.ALERT_BATTERY, 11000, "ありゃあ……さすがにこりゃあ\n慎重にならざるを得ない場面ってやつだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.ALERT_LIFE, 11010, "おっと……そろそろ本気出さないと\n「明日は我が身」ってことになりかねんぞ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.ALERT_TIMELIMIT, 11020, "おいおい、のんびりしてたらやられちまうぞ\nペース上げてこうか");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE, 10140, "ほう……交渉の効果が出たってことか\nま、悪いことじゃないな");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "あー、ほらほら、しっかり周りを見とけよー\nどうやら敵はまだいるようだ");
		this.AddMessage(PSY_SupportMessage.CharacterId.MASAOKA, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "まぁ、なんというか……\nしぶといヤツらだよな");
		// KAGARI block, same layout and priorities.
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "たまには頭脳プレイも重要……ってね～");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "なんでやっちゃわないわけ？\n監視官なら権限あるっしょ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "もう限界っぽいじゃん\n早く執行しちまおうぜ？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "おやおや、悪い子だぁ\nこうなったらやっちまうしかないんじゃね？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SHOT_MISS, 11055, "くっそ！\u3000何なんだ、こりゃあ……！？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.MISSION_START, 10970, "こちらハウンド４、ゲームの開始だぜぇ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.MISSION_START, 10970, "へー……根性据わってんじゃん\nそんなら、いっちゃいますか！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.MISSION_CLEAR, 10990, "おっしゃー！\nさっすが<user_name>、やるじゃん♪");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "残念、返り討ちってやつ？\nま、次々～！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "あとはオレ独りで確保いっちゃいまぁ～す");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT, 11060, "回避セイコー！\nなかなかやるじゃん");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT, 11070, "あっちゃあ……ダイジョブ？\n生きてるー？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.FIGHTING_START, 11120, "おいおいマジ？\u3000俺の専門ってどっちかっ\nていうと、こっち系じゃないんすスけど……");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN, 11130, "よっしゃー！\u3000チャーンス！\n今のうちにやっちまおーぜ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SCAN_START, 11111, "さーて、シビュラの判定は如何に……！？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SCAN_OVER_300, 11080, "ぞっとするねぇ……300オーバーってことは\n……やるしかないってわけね");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SCAN_UNDER_300, 11110, "なるほどね。こんくらい、\nパラライザーで余裕っしょ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SHOT_HIT_ELM, 11050, "ひぇーやるねぇ。やっこさん、\n木端微塵に吹っ飛んじまった");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SHOT_HIT_PRR, 11040, "はい、執行完了っと！\nさっ、どんどんいこーぜー！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.SHOT_HIT_DCP, 11030, "……相変わらず痺れるねェ、\nドミネーターの本気は");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.ALERT_BATTERY, 11000, "楽勝、楽勝！……って、いや、マジ\n笑えない状況になってきてんじゃん……");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.ALERT_LIFE, 11010, "げっ……マジでやばい状況になってない！？\nいや、まだまだこっからっしょ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.ALERT_TIMELIMIT, 11020, "くっそ、時間がねぇ……けど、俺からしたら\nこの状況が余計に燃えるっての！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE, 10140, "へぇ……アンダー300かー\nつまんねーの");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "どんどん来いやー！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KAGARI, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "はいはい、次・次～！");
		// KUNIDUKA block, same layout and priorities.
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "堅実か軽薄か……お任せします");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "あなたは別の手段を選んだ……\n私もそれに従います");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "……執行するしかなさそうですね");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "急いで！\u3000手遅れになる前に執行を！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SHOT_MISS, 11055, "惜しい\nでも、まだいけますよね……？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.MISSION_START, 10970, "ハウンド２、対象の執行を開始します");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.MISSION_START, 10970, "敵はどこに潜んでいるかわかりません\n何事も慎重に");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.MISSION_CLEAR, 10990, "一件落着……\n<user_name>監視官、さすがですね");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "このまま引き下がるわけにはいかない……\nそうですよね……？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "これ以上は危険です\nあとは私が引き受けます");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT, 11060, "間一髪……ってところでしたね\nもちろん、回避も有効な手段です");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT, 11070, "平気ですか……？\nけど、まだまだここから、ですよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.FIGHTING_START, 11120, "ここは一筋縄ではいかないようです……");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN, 11130, "私も加勢しましょうか？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SCAN_START, 11111, "スキャン開始……\n執行します");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SCAN_OVER_300, 11080, "犯罪係数……300オーバー\nこれはもう手遅れね");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SCAN_UNDER_300, 11110, "犯罪係数上昇……\nここはパラライザーで仕留めましょう");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SHOT_HIT_ELM, 11050, "仕方……ないですね……");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SHOT_HIT_PRR, 11040, "執行完了です\nこの程度で済んでよかったわね");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.SHOT_HIT_DCP, 11030, "地雷……踏んだわね\nデコンポーザーで全て吹き飛ばしましょう");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.ALERT_BATTERY, 11000, "ちょっと待って。残弾数は残り僅か……\n無駄撃ちしたら終わり、ってことじゃ？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.ALERT_LIFE, 11010, "敵を甘くみているからこうなるのでは？\n……まだやれますよね？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.ALERT_TIMELIMIT, 11020, "残りあと30秒……切ってますよ\nどうします？");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE, 10140, "下がった……！\n執行モード・パラライザーに切り替えます");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "次、来てますよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KUNIDUKA, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "手強くなってますね……");
		// KOUGAMI block, the last one; after it every CharacterId slot below MAX holds lines for
		// all 21 states.
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "殴ってどうにかなれば楽なんだがな");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.NEGOTIATION_UNDER, 10150, "今はただ責任を果たすことだけを考えろ\nあんたのやり方でな");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "ご愁傷様\n執行しよう、監視官");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.NEGOTIATION_OVER, 10160, "迷うな\nここで仕留める");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SHOT_MISS, 11055, "照準をブラすな\n目の前の相手に集中しろ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.MISSION_START, 10970, "俺たちの流儀でやらせてもらうぜ、監視官");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.MISSION_START, 10970, "さ、こっからは命懸けだ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.MISSION_CLEAR, 10990, "あんたにしてはいい判断だったな");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "こんなところで\n終わらせるわけにはいかない……");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.MISSION_FAIL, 10980, "あとは俺にやらせろ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT, 11060, "回避ってのも戦闘の重要な要素だ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT, 11070, "焦るな、敵の隙を突いて行動しろ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.FIGHTING_START, 11120, "さ、ここからは俺の本領発揮、\nといったところだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN, 11130, "怯んだ隙を狙うってのは性に合わないんだが\n……よし、今だ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SCAN_START, 11111, "スキャンの結果次第で執行モードは変わる\n十分、気をつけることだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SCAN_OVER_300, 11080, "こうなりゃ仕方がない\nエリミネーターでヤツを仕留めるぞ！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SCAN_UNDER_300, 11110, "……やるんだ！\u3000やられる前に！");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SHOT_HIT_ELM, 11050, "ドミネーターの言いなりってのも\nいけ好かないが……手段は選んでいられない");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SHOT_HIT_PRR, 11040, "次は俺にやらせろ！\nすぐにでも敵を仕留めてみせる");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.SHOT_HIT_DCP, 11030, "ドミネーターに消されたいようだな");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.ALERT_BATTERY, 11000, "おい、残弾数に気をつけろ\n案外、余裕はないらしい");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.ALERT_LIFE, 11010, "よし、反撃開始だ！\n俺が教えた通りにやれよ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.ALERT_TIMELIMIT, 11020, "まずいな、時間がない……\nここを切り抜ける方法を考えるんだ");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE, 10140, "交渉なんてやり口が有効とは思わなかったが\n……流石だな。俺の読みが甘かった");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "しつこいヤツらだ……");
		this.AddMessage(PSY_SupportMessage.CharacterId.KOUGAMI, PSY_SupportMessage.MessageState.ZONE_MOVE, 11140, "面倒事はご免だ。早く片付けよう");
	}

	/// <summary>
	/// Indexed by (int)CharacterId. The constructor fills it to six entries and nothing resizes it
	/// afterwards, so indexes 0 to 5 are always present.
	/// </summary>
	private List<PSY_SupportMessage.MessageData> messageData = new List<PSY_SupportMessage.MessageData>();

	/// <summary>
	/// The numeric values 0 to 5 double as indexes into messageData. MAX (6) is the count and the
	/// upper bound in every range check, not a real character.
	/// </summary>
	public enum CharacterId
	{
		TSUNEMORI,
		GINOZA,
		MASAOKA,
		KAGARI,
		KUNIDUKA,
		KOUGAMI,
		MAX,
	}

	/// <summary>
	/// Values 0 to 20 index StateMessageData slots and, cast to int, key the speech master lookup.
	/// Because speechMaster.situation is cast straight to this enum, a table situation of 3 means
	/// MISSION_START, so reordering members changes which lines match. MAX (21) is the count and
	/// upper bound, matching the literal 21 in the MessageData constructor.
	/// </summary>
	public enum MessageState
	{
		NEGOTIATION_UNDER,
		NEGOTIATION_OVER,
		SHOT_MISS,
		MISSION_START,
		MISSION_CLEAR,
		MISSION_FAIL,
		EVADE_ENEMY_SHOT,
		DAMAGE_ENEMY_SHOT,
		FIGHTING_START,
		FIGHTING_GET_DOWN,
		SCAN_START,
		SCAN_OVER_300,
		SCAN_UNDER_300,
		SHOT_HIT_ELM,
		SHOT_HIT_PRR,
		SHOT_HIT_DCP,
		ALERT_BATTERY,
		ALERT_LIFE,
		ALERT_TIMELIMIT,
		NEGOTIATION_CHANGE,
		ZONE_MOVE,
		MAX,
	}

	/// <summary>
	/// Holds the lines and priorities of one character, with one StateMessageData slot per
	/// MessageState.
	/// </summary>
	public class MessageData
	{
		/// <summary>
		/// Indexed by (int)MessageState. It holds exactly 21 slots after construction, so any state
		/// that passes the range checks has a slot.
		/// </summary>
		private List<PSY_SupportMessage.MessageData.StateMessageData> stateMessage = new List<PSY_SupportMessage.MessageData.StateMessageData>();

		public MessageData()
		{
			// 21 equals MessageState.MAX; every slot starts with priority 0 and an empty line
			// list.
			for (int index = 0; index < 21; ++index)
				this.stateMessage.Add(new PSY_SupportMessage.MessageData.StateMessageData());
		}

		/// <summary>
		/// Appends each line of list to the slot for state after replacing every
		/// "&lt;user_name&gt;" with the player's current name, then overwrites the slot's priority.
		/// With an empty list nothing is appended, but the priority is still overwritten. Because
		/// the name is fixed into the stored text, a later change of player name does not reach
		/// lines added earlier.
		/// </summary>
		public void AddMessage(PSY_SupportMessage.MessageState state, int priority, List<string> list)
		{
			if (state < PSY_SupportMessage.MessageState.NEGOTIATION_UNDER || state >= PSY_SupportMessage.MessageState.MAX)
				return;
			// Read once per call, before the loop and whether or not any line contains the
			// placeholder, so PlayerDataManager must already hold a player object whenever lines
			// are added.
			string name = Singleton<PlayerDataManager>.Instance.Player.Name;
			foreach (string str1 in list)
			{
				string str2 = str1.Replace("<user_name>", name);
				this.stateMessage[(int)state].messageList.Add(str2);
			}
			// Last write wins: adding lines for one state with priority 10970 and then 11000
			// leaves 11000 for all lines of that state.
			this.stateMessage[(int)state].priority = priority;
		}

		/// <summary>
		/// Returns one stored line for state, chosen uniformly at random, or an empty string when
		/// the state is out of range or has no lines.
		/// </summary>
		public string GetMessage(PSY_SupportMessage.MessageState state)
		{
			if (state < PSY_SupportMessage.MessageState.NEGOTIATION_UNDER || state >= PSY_SupportMessage.MessageState.MAX)
				return string.Empty;
			if (this.stateMessage[(int)state].messageList.Count <= 0)
				return string.Empty;
			// UnityEngine.Random.Range with int arguments excludes the upper bound, so with 2
			// lines the index is 0 or 1 and never Count.
			int index = UnityEngine.Random.Range(0, this.stateMessage[(int)state].messageList.Count);
			return this.stateMessage[(int)state].messageList[index];
		}

		/// <summary>
		/// Returns the priority last stored for state. It returns 0 when none was ever set or the
		/// state is out of range, so callers cannot tell those cases from a stored 0.
		/// </summary>
		public int GetPriority(PSY_SupportMessage.MessageState state)
		{
			if (state < PSY_SupportMessage.MessageState.NEGOTIATION_UNDER || state >= PSY_SupportMessage.MessageState.MAX)
				return 0;
			return this.stateMessage[(int)state].priority;
		}

		/// <summary>
		/// Per-state storage: one shared priority for all of its lines, plus the lines themselves
		/// in insertion order, which duplicates are not removed from.
		/// </summary>
		private class StateMessageData
		{
			/// <summary>
			/// Single value per state, overwritten on each add, not one value per line.
			/// </summary>
			public int priority;
			/// <summary>
			/// Lines with the placeholder already replaced; GetMessage draws from this list at
			/// random.
			/// </summary>
			public List<string> messageList = new List<string>();
		}
	}
}
