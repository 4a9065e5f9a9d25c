/*
 * Two protobuf-net contracts for a test save record: scalars, an int list and a nested object.
 * InitSaveData fills fixed sample values, SaveDataDelete resets them in place, and LogWriteAll
 * prints every field to the console.
 */
using System;
using ProtoBuf;

namespace SaveDataClass
{
	[ProtoContract]
	public class SaveDataTestClass
	{
		/// <summary>
		/// The ProtoMember numbers identify fields in the serialized data, so changing one breaks
		/// reading earlier saved data.
		/// </summary>
		[ProtoMember(1)]
		public bool sdcb { get; set; }
		[ProtoMember(2)]
		public float sdcf;
		[ProtoMember(3)]
		public double sdcd;
		[ProtoMember(4)]
		public int sdci;
		[ProtoMember(5)]
		public long sdcl;
		[ProtoMember(6)]
		public System.Collections.Generic.List<int> sdcil;
		[ProtoMember(7)]
		public BitchState sdbs;

		public SaveDataTestClass()
		{

		}

		/// <summary>
		/// テストクラスの初期化
		/// </summary>
		public void InitSaveData()
		{
			sdcb = true;
			sdcf = 11.1f;
			sdcd = 123.45;
			sdci = 100;
			sdcl = 10000;
			// An existing list is cleared and reused, so after this call it always holds exactly
			// 10, 20, 30, 40, 50.
			if (sdcil == null)
			{
				sdcil = new System.Collections.Generic.List<int>();
			}
			else
			{
				sdcil.Clear();
			}
			sdcil.Add(10);
			sdcil.Add(20);
			sdcil.Add(30);
			sdcil.Add(40);
			sdcil.Add(50);
			if (sdbs == null)
			{
				sdbs = new BitchState();
			}
			sdbs.bid = 321;
			sdbs.isBitch = false;
			sdbs.name = "bitch!?";
		}

		/// <summary>
		/// テストクラスの値を初期値に戻す
		/// </summary>
		public void SaveDataDelete()
		{
			sdcb = false;
			sdcf = 0;
			sdcd = 0;
			sdci = 0;
			sdcl = 0;
			// Null members stay null, and existing ones are emptied in place rather than replaced.
			if (sdcil != null) sdcil.Clear();
			if (sdbs != null) sdbs.InitBitch();
		}

		public void LogWriteAll()
		{
			Console.WriteLine("LWA this.sdcb = " + sdcb);
			Console.WriteLine("LWA this.sdcf = " + sdcf);
			Console.WriteLine("LWA this.sdcd = " + sdcd);
			Console.WriteLine("LWA this.sdci = " + sdci);
			Console.WriteLine("LWA this.sdcl = " + sdcl);
			for (int i = 0; sdcil != null && i < sdcil.Count; i++)
			{
				Console.WriteLine("LWA this.sdcil[" + i + "] = " + sdcil[i]);
			}
			// sdbs is read unchecked, so this needs it non-null, as after InitSaveData.
			Console.WriteLine("LWA this.sdbs.bid = " + sdbs.bid);
			Console.WriteLine("LWA this.sdbs.isBitch = " + sdbs.isBitch);
			Console.WriteLine("LWA this.sdbs.name = " + sdbs.name);
		}
	}

	[ProtoContract]
	public class BitchState
	{
		[ProtoMember(1)]
		public int bid;
		[ProtoMember(2)]
		public bool isBitch;
		[ProtoMember(3)]
		public string name;

		public BitchState()
		{

		}

		public void InitBitch()
		{
			bid = 0;
			isBitch = false;
			name = "";
		}
	}
}
