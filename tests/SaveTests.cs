/*
 * Tests the save system. The constructor and Dispose delete the save folder and PlayerPrefs, so
 * each test starts and ends as a new install. Launch reloads the preferences and rebuilds the
 * resident managers, so they read back what an earlier run wrote. The Proto helpers drive the
 * protobuf serializer of the test save class directly, including merging into an existing
 * instance. Other tests cover encrypted save files, broken files, old-style files, save models,
 * deletion, the pack file reader and the shop list.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using CynoLor;
using ICSharpCode.SharpZipLib.Zip;
using SaveDataClass;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveTests : IDisposable
	{
		public SaveTests() { Wipe(); }
		public void Dispose() { Wipe(); }

		/// <summary>No save files and no preferences, as on a new install.</summary>
		internal static void Wipe()
		{
			// Save files live under the s folder of the persistent data path.
			string dir = Application.persistentDataPath + "/s";
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			PlayerPrefs.DeleteAll();
		}

		/// <summary>A (re)start of the game that reads back what it saved: the resident managers of the portal program.</summary>
		internal static PlayerDataManager Launch()
		{
			// Reload drops in-memory preferences, so values come from what was stored.
			PlayerPrefs.Reload();
			return World.Resident(false).GetComponent<PlayerDataManager>();
		}

		private static byte[] Proto(SaveDataTestClass data)
		{
			MemoryStream stream = new MemoryStream();
			new SaveDataClassSerializer().Serialize(stream, data);
			return stream.ToArray();
		}

		private static SaveDataTestClass Proto(byte[] bytes, SaveDataTestClass into = null)
		{
			// With into given, the fields read are merged into that instance and it is returned;
			// with null, a new instance is made.
			return (SaveDataTestClass)new SaveDataClassSerializer().Deserialize(new MemoryStream(bytes), into, typeof(SaveDataTestClass));
		}

		[Fact]
		public void ProtobufSaveClassIsWrittenAndReadBackAndDeleteResetsItToDefaults()
		{
			SaveDataTestClass data = new SaveDataTestClass();
			// InitSaveData fills in the non-default values checked below.
			data.InitSaveData();

			SaveDataTestClass back = Proto(Proto(data));
			Assert.True(back.sdcb);
			// Boxed values compare by type too: float, double, int and long.
			Assert.Equal(new object[] { 11.1f, 123.45, 100, 10000L }, new object[] { back.sdcf, back.sdcd, back.sdci, back.sdcl });
			Assert.Equal(new[] { 10, 20, 30, 40, 50 }, back.sdcil);
			Assert.Equal(321, back.sdbs.bid);
			Assert.Equal("bitch!?", back.sdbs.name);

			// reset to defaults, which are not written; the nested state is, with its empty name
			back.SaveDataDelete();
			Assert.Equal(new byte[] { 0x3A, 0x02, 0x1A, 0x00 }, Proto(back));
		}

		[Fact]
		public void SerializerReadsPackedListsSkipsUnknownFieldsAndMergesIntoAnInstance()
		{
			// sdcil packed [5, 7]; field 9 unknown; sdci = 3; sdbs { bid = 5 }
			byte[] bytes = { 0x32, 0x02, 0x05, 0x07, 0x48, 0x01, 0x20, 0x03, 0x3A, 0x02, 0x08, 0x05 };
			SaveDataTestClass read = Proto(bytes);
			Assert.Equal(new[] { 5, 7 }, read.sdcil);
			Assert.Equal(3, read.sdci);
			Assert.Equal(5, read.sdbs.bid);

			SaveDataTestClass into = new SaveDataTestClass();
			into.InitSaveData();
			// Merging returns the same instance.
			Assert.Same(into, Proto(bytes, into));
			// Repeated fields append, so the five initial values stay and 5 and 7 follow. The
			// nested message merges too and keeps its name, and scalars absent from the bytes keep
			// their values.
			Assert.Equal(new[] { 10, 20, 30, 40, 50, 5, 7 }, into.sdcil);
			Assert.Equal(5, into.sdbs.bid);
			Assert.Equal("bitch!?", into.sdbs.name);
			Assert.Equal(10000L, into.sdcl);
		}

		[Fact]
		public void SaveFilesAreEncryptedAndReadBackAfterARestart()
		{
			PlayerDataManager player = Launch();
			// A new install reports no init flag.
			Assert.False(player.GetInitFlg());
			player.SaveUserId("745848587");
			TutorialDataManager.Instance.AddTutorialFlag(TutorialType.FIRST_MENU);
			player.SaveSerializeData(new SaveDataPayment { productId = "ticket_pack", isPurchaseNow = true });
			// No save file may contain the product id as plain ASCII.
			foreach (string file in Directory.GetFiles(Application.persistentDataPath + "/s"))
				Assert.DoesNotContain("ticket_pack", Encoding.ASCII.GetString(File.ReadAllBytes(file)));

			player = Launch();
			// After a restart the init flag is set and every value reads back.
			Assert.True(player.GetInitFlg());
			Assert.Equal("745848587", player.GetUserId());
			SaveDataPayment payment = player.LoadSerializeData<SaveDataPayment>();
			Assert.Equal("ticket_pack", payment.productId);
			Assert.True(payment.isPurchaseNow);

			TutorialDataManager.Instance.UpdateTutorialData(new JSONObject("{\"tutorial\":4}"));
			// The server's tutorial value differs from the local one, so the two are marked as not
			// the same. FIRST_MENU and FIRST_RESULT count as done, and SECOND_RESULT is still
			// needed.
			Assert.False(TutorialDataManager.Instance.isSameServerAndLocal);
			Assert.False(TutorialDataManager.Instance.IsNeedTutorial(TutorialType.FIRST_MENU));
			Assert.False(TutorialDataManager.Instance.IsNeedTutorial(TutorialType.FIRST_RESULT));
			Assert.True(TutorialDataManager.Instance.IsNeedTutorial(TutorialType.SECOND_RESULT));
			// The merged value, 6, is what the next launch reads back.
			Assert.Equal(6L, Launch().GetTutorialData());
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>Swaps the last two cipher blocks of a save: the file still opens, but its value no longer matches its hash.</summary>
		private static void SwapLastBlocks(string path)
		{
			const string pass = "7f2f374265fbf337fc89ce63618e6ed9";
			string name, text;
			// The save is a password-protected zip whose first entry holds the text.
			using (ZipFile zip = new ZipFile(path) { Password = pass })
			{
				name = zip[0].Name;
				text = new StreamReader(zip.GetInputStream(zip[0])).ReadToEnd();
			}
			int n = text.Length;
			// Keeps all but the last 32 characters, then appends the last 16 before the 16 ahead
			// of them. The text must hold at least 32 characters.
			byte[] swapped = Encoding.UTF8.GetBytes(text.Substring(0, n - 32) + text.Substring(n - 16) + text.Substring(n - 32, 16));
			// Rewritten under the same entry name and password, so the file still opens.
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)) { Password = pass })
			{
				zip.PutNextEntry(new ZipEntry(name));
				zip.Write(swapped, 0, swapped.Length);
			}
		}

		[Fact]
		public void ABrokenSaveFileSendsTheGameToFileBroken()
		{
			PlayerDataManager player = Launch();
			player.SaveUserId("745848587");
			string userPath = PlayerDataManager.GetSaveDataFilePath("userid", true);
			string paymentPath = PlayerDataManager.GetSaveDataFilePath(SaveFileInfo.GetFileName<SaveDataPayment>(), true);
			// The user id file still opens but fails its hash; the payment file is no longer a zip
			// at all.
			SwapLastBlocks(userPath);
			File.WriteAllText(paymentPath, "broken");

			player = Launch();
			// The broken value reads as the default init. GlobalDataManager records which member
			// broke and that it was not a serialized save.
			Assert.Equal("init", player.GetUserId());
			Assert.Equal(SAVEDATACOLUMN.USER_ID, GlobalDataManager.Instance.saveDataMember);
			Assert.False(GlobalDataManager.Instance.IsSaveDataSerialize);
			EngineHost.Step(1f / 30f);
			// On the next frame the game moves to the FileBroken scene.
			Assert.Equal("FileBroken", Application.loadedLevelName);

			player = Launch();
			// The broken serialized save also reads as defaults; this time the serialized flag and
			// the file's path are recorded.
			Assert.Equal("init", player.LoadSerializeData<SaveDataPayment>().productId);
			Assert.Equal(SAVEDATACOLUMN.SERIALIZED_SAVE_DATA, GlobalDataManager.Instance.saveDataMember);
			Assert.True(GlobalDataManager.Instance.IsSaveDataSerialize);
			Assert.Equal(paymentPath, GlobalDataManager.Instance.SerializeSaveDataPath);
			EngineHost.Step(1f / 30f);
			Assert.Equal("FileBroken", Application.loadedLevelName);
		}

		[Fact]
		public void OldStyleSaveFilesAreStillReadAndAnUnchangedValueIsNotWrittenAgain()
		{
			PlayerDataManager player = Launch();
			// Written to the old-style paths, the ones GetSaveDataFilePath gives without the true
			// flag.
			PlayerDataManager.SaveToBinaryFile("ユーザー1", PlayerDataManager.GetSaveDataFilePath("userid"));
			PlayerDataManager.SaveToBinaryFile(12, PlayerDataManager.GetSaveDataFilePath("mas_resver"));
			Assert.Equal("ユーザー1", player.GetUserId());
			Assert.Equal(12, player.GetMas_ResVer());

			string path = PlayerDataManager.GetSaveDataFilePath("mas_resver", true);
			player.SaveMas_ResVer(12);
			// Saving an unchanged value writes no new-style file.
			Assert.False(File.Exists(path));
			player.SaveMas_ResVer(13);
			// A changed value is written and survives a restart.
			Assert.Equal(13, Launch().GetMas_ResVer());
		}

		[Fact]
		public void SaveDataModelsAreWrittenAndReadBackAndDeleted()
		{
			PlayerDataManager player = Launch();
			// With no file yet, loading gives an empty model.
			SaveDataMedal medal = player.LoadSerializeData<SaveDataMedal>();
			medal.Add(1);
			medal.Check(3);
			medal.Receive(3);
			medal.Receive(5);
			player.SaveSerializeData(medal);

			medal = Launch().LoadSerializeData<SaveDataMedal>();
			Assert.Equal(new[] { 1, 3, 5 }, medal.ids);
			Assert.True(medal.IsChecked(3) && medal.IsReceived(3));
			Assert.False(medal.IsChecked(5));
			// Ids 1, 3 and 5 are known and only 3 is checked, so 1 and 5 count as unchecked.
			Assert.Equal(2, medal.GetNonCheckCount());

			// Deleting reports true, and the next load is empty again.
			Assert.True(Launch().DeleteSerializeData<SaveDataMedal>());
			Assert.Empty(Launch().LoadSerializeData<SaveDataMedal>().ids);
		}

		[Fact]
		public void ClearingTheSaveDataStartsTheNextRunAsANewInstall()
		{
			PlayerDataManager player = Launch();
			player.SaveUserId("745848587");
			player.SaveSerializeData(new SaveDataPayment { productId = "ticket_pack" });
			player.SaveDataDelete();
			// Written after the delete, so it is the only value that survives.
			player.SaveMas_ResVer(3);

			player = Launch();
			// The next run has no init flag and defaults for the deleted values, but the resource
			// version saved after the delete stays.
			Assert.False(player.GetInitFlg());
			Assert.Equal("init", player.GetUserId());
			Assert.Equal("init", player.LoadSerializeData<SaveDataPayment>().productId);
			Assert.Equal(3, player.GetMas_ResVer());
		}

		[Fact]
		public void FileThreadReadsTheEntriesOfAPackFileSkippingTextureHeaders()
		{
			string path = Path.Combine(Application.temporaryCachePath, "pack.bin");
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(Encoding.ASCII.GetBytes("HEAD"));
				// The entry count follows the 4-byte HEAD mark.
				w.Write(3);
				// Positions count from byte 4, the offset passed to Open. The 4-byte count and
				// three 40-byte entries (32-byte name, position, size) put the first data at 124,
				// which is file offset 128.
				int position = 4 + 3 * 40;
				foreach (var e in new[] { Tuple.Create("plain", 3), Tuple.Create("tex.dds", 131), Tuple.Create("tex.pvr", 59) })
				{
					byte[] name = new byte[32];
					Encoding.ASCII.GetBytes(e.Item1).CopyTo(name, 0);
					w.Write(name);
					w.Write(position);
					// Each entry claims 3 bytes; the second tuple value is how far its data really
					// spans.
					w.Write(3);
					position += e.Item2;
				}
				w.Write(Encoding.ASCII.GetBytes("abc"));
				// 128 bytes beginning with DDS, the size of a DDS header with its mark, then the 3
				// data bytes: 131 bytes in all.
				w.Write(Encoding.ASCII.GetBytes("DDS")); w.Write(new byte[125]); w.Write(Encoding.ASCII.GetBytes("dds"));
				// A 52-byte header beginning with PVR whose value 4 at byte 48 is the PVR metadata
				// length, then 4 metadata bytes and the 3 data bytes: 59 bytes in all.
				w.Write(Encoding.ASCII.GetBytes("PVR")); w.Write(new byte[45]); w.Write(4u); w.Write(new byte[4]); w.Write(Encoding.ASCII.GetBytes("pvr"));
			}

			FFileThread thread = new FFileThread();
			// A missing file fails to open.
			Assert.False(thread.Open(path + ".missing"));
			Assert.True(thread.Open(path, 4));
			ConcurrentDictionary<string, string> loaded = new ConcurrentDictionary<string, string>();
			foreach (string name in new[] { "plain", "tex.dds", "tex.pvr", "none" })
				thread.Request(new FFileThread.LoadRequest(name, data => loaded[name] = data == null ? null : Encoding.ASCII.GetString(data)));
			Assert.True(World.RunUntil(() => loaded.Count == 4, 5f));
			thread.Close();

			// Each texture entry yields only its last 3 bytes, so its header is skipped.
			Assert.Equal("abc", loaded["plain"]);
			Assert.Equal("dds", loaded["tex.dds"]);
			Assert.Equal("pvr", loaded["tex.pvr"]);
			Assert.Null(loaded["none"]);
		}

		[Fact]
		public void ShopListKeepsItemsWithAMasterInSellOrder()
		{
			Launch();
			MasterDataManager.Instance.UpdateMasterData("[{\"item_id\":5,\"name_ja\":\"チケット\"}]", MasterDataManager.MasterDataType.ITEM);
			ShopDataManager shop = ShopDataManager.Instance;
			// Before a shop list arrives there are no product ids.
			Assert.Null(shop.GetProductIdArray());

			shop.UpdateShopList(new JSONObject("[{\"shop_id\":1,\"sell_list\":[" +
				"{\"sell_id\":3,\"item_id\":5,\"item_num\":10,\"price\":900,\"sort_no\":1,\"product_id\":\"p10\"}," +
				"{\"sell_id\":2,\"item_id\":5,\"item_num\":1,\"price\":100,\"sort_no\":2,\"product_id\":\"p1\"}," +
				"{\"sell_id\":1,\"item_id\":9,\"item_num\":1,\"price\":100,\"sort_no\":3,\"product_id\":\"p9\"}]}]"));
			// Item 9 has no master, so p9 is dropped. The kept items come in sell_id order (2 then
			// 3), not in sort_no order.
			Assert.Equal(new[] { "p1", "p10" }, shop.GetProductIdArray());
			Assert.Equal("チケット", shop.AllShopItems[0].ItemName);
			Assert.Equal(3, shop.GetSellIdFromProductId("p10"));
			// The dropped product gives item id 0.
			Assert.Equal(0, shop.GetItemIdFromProductId("p9"));
			Assert.Equal("p1", shop.GetShopItemFromItemId(5).ProductId);
			Assert.Null(shop.GetShopItem(2));
			Assert.Empty(shop.ShopItems);
		}
	}
}
