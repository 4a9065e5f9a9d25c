using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;
using Sheet = BCR_ParamMessageManager.Sheet;

namespace Tests
{
	public class DataParamTests
	{
		private class Row : OBMEREX_ListBase
		{
			public string[] values;
			public override void Create(string[] v) { values = v; }
		}

		private static BCR_ParamManager Params()
		{
			BCR_ParamList p = ScriptableObject.CreateInstance<BCR_ParamList>();
			p.weapon = new() { list = [new() { id = 1 }] };
			p.skill = new() { list = [new() { id = 1, key_name = "DASH" }, new() { id = 2, key_name = "SCAN" }] };
			p.tpsEnemy = new() { list = [new() { enemyId = 7, life = 300 }] };
			p.constValue = new() { list = [new() { id = 2, value = 1500 }] };
			p.tpsParams = new() { list = [new() { category = 1, id = 3, value = 10 }, new() { category = 2, id = 3, value = 20 }] };
			p.lvTableTime = new() { list = [new() { lv = 5, list = "[60,120,180]" }] };
			p.shopCash = new() { list = [new()] };
			p.tpsMission = new() { list = [new() { id = 501, AreaID = 2, MissionNumber = 1, Name_Key = "M_501", TimeLimit = 90, Night = 1, Scene_Main = "TPS_City", audio_bgm = "BGM_1",
				audio_category_0 = "", audio_category_1 = "Gun", audio_category_2 = "", audio_category_3 = "", audio_category_4 = "", audio_category_5 = "", audio_category_6 = "", audio_category_7 = "" }] };
			BCR_ParamManager manager = new GameObject("Param").AddComponent<BCR_ParamManager>();
			manager.SetParamList(p);
			return manager;
		}

		private static BCR_ParamMessageManager Messages()
		{
			GameObject go = new("ParamMessage");
			go.SetActive(false);
			BCR_ParamMessageManager manager = go.AddComponent<BCR_ParamMessageManager>();
			BCR_ParamMessageList list = ScriptableObject.CreateInstance<BCR_ParamMessageList>();
			foreach (string sheet in new[] { "arms", "bd", "bdObject", "bdeMenu", "location", "menu", "system", "weapon", "button" })
				Inspector.Set(list, sheet, new BCR_List_MessageData { list = sheet == "bd" ? [new() { key = "M_501", name_jp = "市街地", name_en = "City" }] : [] });
			Inspector.Set(manager, "m_messageList", list);
			go.SetActive(true);
			return manager;
		}

		[Fact]
		public void ParamListsAnswerByIdAndMessagesByKey()
		{
			World.Launch();
			EngineHost.Step(1f / 30f);
			BCR_ParamManager param = Params();
			BCR_ParamMessageManager messages = Messages();

			Assert.True(param.IsInitialized);
			Assert.Equal("SCAN", param.GetSkill(2).key_name);
			Assert.Equal(300, param.GetTPSEnemy(7).life);
			Assert.Equal(1500, param.GetConstValue(BCR_Define_ConstValue.CARD_BOX_EXTEND_SIZE));
			Assert.Equal(1.5f, param.GetConstValueFloat(BCR_Define_ConstValue.CARD_BOX_EXTEND_SIZE), 3);
			Assert.Equal(20, param.GetTPSParam((BCR_Define_TPS_ParamsCategory)2, 3));
			Assert.Equal(120, param.GetLvTableTime_Time(5, 1));
			Assert.Single(param.GetShopCash());

			Assert.Equal("City", messages.GetMessage(Sheet.BD, "M_501"));
			Assert.Equal("市街地", messages.GetMessage(SystemLanguage.Japanese, Sheet.BD, "M_501"));
		}

		[Fact]
		public void MessageLookupRetriesWithoutATrailingControlCharAndAnswersEmptyOtherwise()
		{
			World.Launch();
			BCR_ParamMessageManager messages = Messages();

			Assert.Equal("City", messages.GetMessage(SystemLanguage.English, Sheet.BD, "M_501\r"));
			Assert.Equal("", messages.GetMessage(SystemLanguage.English, Sheet.BD, "M_502"));
			Assert.Equal("", messages.GetMessage(SystemLanguage.English, Sheet.BD, null));
			Assert.Equal("", messages.GetMessage(SystemLanguage.French, Sheet.BD, "M_501"));
			Assert.Equal("", messages.GetMessage(SystemLanguage.English, Sheet.Menu, "M_501"));
		}

		[Fact]
		public void ListLoadersReadTheRowsOfTheirParamFileAndKeepTextsALanguage()
		{
			OBMEREX_Param_Loader<Row> loader = new("BCR_List_Skill");
			loader.Read();

			Assert.Equal(3, loader.Count);
			Assert.Equal(["2", "SKILL_NAME_2", "SKILL_HELP_2"], ((Row)loader[1]).values);
			Assert.Same(loader[0], loader[-1]);
			Assert.Same(loader[2], loader[9]);

			loader.SetAsset(new TextAsset(Encoding.UTF8.GetBytes("9\tGIVEN")));
			loader.Read();
			Assert.Equal("GIVEN", ((Row)loader[0]).values[1]);

			OBMEREX_List_Message_Loader<Row> texts = new("Message");
			texts.SetHashtable("K", "一\\n\\n二", "one\\ntwo", "壹");
			Assert.Equal("一\n二", texts.GetText(SystemLanguage.Japanese, "K"));
			Assert.Equal("one\ntwo", texts.GetText(SystemLanguage.English, "K"));
			Assert.Equal("壹", texts.GetText(SystemLanguage.ChineseSimplified, "K"));
			Assert.Equal("", texts.GetText(SystemLanguage.French, "K"));
		}

		[Fact]
		public void TpsStageInfoComesFromTheMissionParamsWithTheMasterTimeLimit()
		{
			World.Resident();
			BCR_MainSystem.Setup();
			Params();
			Messages();
			MasterDataManager.Instance.UpdateMasterData("""[{"mission_id":501,"time_limit":120}]""", MasterDataManager.MasterDataType.MISSION);
			BCR_TPS_Database.ClearStageInfo();

			BCR_TPS_Database.SetStageInfo(2, 1);
			Assert.True(BCR_TPS_Database.IsStageInfoEnable() && BCR_TPS_Database.IsLowVisiblityStage());
			Assert.Equal((501, "TPS_City", "City", 120, "BGM_1"), (BCR_TPS_Database.GetMissionId(), BCR_TPS_Database.GetStageSceneName(),
				BCR_TPS_Database.GetMissionTitle(), BCR_TPS_Database.GetTimeLimit(), BCR_TPS_Database.GetBGMName()));
			Assert.Equal(["Gun"], BCR_TPS_Database.GetAudioCategoryNameList());

			BCR_TPS_Database.SetRewardList([new() { category = 0 }, new() { category = 1 }]);
			Assert.Single(BCR_TPS_Database.GetRewardList());
			BCR_TPS_Database.ClearStageInfo();
		}
	}
}
