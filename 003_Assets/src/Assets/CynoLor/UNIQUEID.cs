/*
 * Wraps a 64-bit id with a 16-bit type in bits 40–55, a 24-bit index in bits 16–39 and a 16-bit
 * generation in bits 0–15.
 */
namespace CynoLor
{
	//================================================================
	// unique id : 上位8bit カテゴリ / 16bit type / 24bit index / 下位16bit 世代
	//----------------------------------------------------------------
	public class UNIQUEID
	{
		private ulong id;

		public static UNIQUEID Create(ulong id)
		{
			UNIQUEID uid = new UNIQUEID();
			uid.id = id;
			return uid;
		}

		public static ulong TYPEBIT(int type)
		{
			return ((ulong)type & 0xFFFF) << 40;
		}

		public static ulong INDEXBIT(int index)
		{
			return ((ulong)index & 0xFFFFFF) << 16;
		}

		public int type
		{
			get { return (int)((id >> 40) & 0xFFFF); }
		}

		public int index
		{
			get { return (int)((id >> 16) & 0xFFFFFF); }
		}

		// 再利用時に世代を進める
		public void Update()
		{
			// Only the low 16 bits change: a generation of 0xFFFF wraps to 0 without carrying into
			// the index.
			id = (id & ~0xFFFFUL) | ((id + 1) & 0xFFFF);
		}
	}
}
