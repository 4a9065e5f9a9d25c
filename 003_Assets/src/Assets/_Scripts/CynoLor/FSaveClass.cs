/*
 * Abstract base for objects saved as binary: WriteBytes writes the object's data, and ReadBytes
 * reads it back and returns a success flag.
 */
using System.IO;

//========================================================
// save class
//--------------------------------------------------------
namespace CynoLor
{
	public abstract class FSaveClass
	{
		public abstract void WriteBytes( BinaryWriter writer );
		public abstract bool ReadBytes( BinaryReader reader );
	}
}
