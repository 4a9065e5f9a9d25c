/*
 * Serializes and deserializes two save-data types in protobuf wire format through a hand-written
 * TypeModel. The base TypeModel asks GetKeyImpl for a type's index in knownTypes and passes that
 * key to Serialize or Deserialize, which dispatch to the matching Write or Read overload. Writers
 * emit only non-default values. Readers loop over field headers, create the target object lazily
 * and skip unknown fields. SaveDataTestClass holds a BitchState as field 7, so its Write and Read
 * call the BitchState overloads between sub-item start and end calls.
 */
using System;

public sealed class SaveDataClassSerializer : ProtoBuf.Meta.TypeModel{
	/// <summary>
	/// Array order defines the keys: index 0 is BitchState and index 1 is SaveDataTestClass,
	/// matching the cases in Serialize and Deserialize, so reordering this array changes which
	/// overload each key reaches.
	/// </summary>
	private static readonly System.Type[] knownTypes = new System.Type[] {
	typeof(SaveDataClass.BitchState)
	,typeof(SaveDataClass.SaveDataTestClass)
	,};

	private static void Write(SaveDataClass.BitchState instance, ProtoBuf.ProtoWriter writer)
	{
		// An instance of a derived type throws here instead of being written as the base type.
		if(instance.GetType()!= typeof(SaveDataClass.BitchState))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SaveDataClass.BitchState), instance.GetType());
		int x__ = instance.bid;
		// Zero, false and null values are left out of the output, so a reader sees these fields as
		// absent and the object keeps its default. For example, a bid of 0 produces no bytes for
		// field 1.
		if(x__ != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(x__, writer);
		}
		bool x__1 = instance.isBitch;
		if(x__1) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(x__1, writer);
		}
		string x__2 = instance.name;
		if(x__2 != null) {
		// WireType.String is protobuf's length-delimited wire type, which carries the UTF-8 text
		// with a byte-length prefix.
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
		ProtoBuf.ProtoWriter.WriteString(x__2, writer);
		}
	}
	private static SaveDataClass.BitchState Read(SaveDataClass.BitchState instance, ProtoBuf.ProtoReader reader)
	{
		int num;
		// ReadFieldHeader returns 0 at the end of the message or current sub-item, which ends the
		// loop.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num) {
			case 1:
				{
					// When no instance was passed in, the object is created on the first field
					// seen, and NoteObject registers it with the reader.
					if(instance == null) {
						instance = new SaveDataClass.BitchState();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					int x__ = reader.ReadInt32();
					instance.bid = x__;
					continue;
				}
			case 2:
				{
					if(instance == null) {
						instance = new SaveDataClass.BitchState();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					bool x__1 = reader.ReadBoolean();
					instance.isBitch = x__1;
					continue;
				}
			case 3:
				{
					if(instance == null) {
						instance = new SaveDataClass.BitchState();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					string x__2 = reader.ReadString();
					if(x__2 != null) instance.name = x__2;
					continue;
				}
			}
			// Field numbers not handled by the switch fall through to here, and their data is
			// skipped so the read continues past them.
			if(instance == null) {
				instance = new SaveDataClass.BitchState();
				ProtoBuf.ProtoReader.NoteObject(instance, reader);
			}
			reader.SkipField();
		}
		// A message with no fields still yields a new instance rather than null.
		if(instance == null) {
			instance = new SaveDataClass.BitchState();
			ProtoBuf.ProtoReader.NoteObject(instance, reader);
		}
		return instance;
	}
	private static void Write(SaveDataClass.SaveDataTestClass instance, ProtoBuf.ProtoWriter writer)
	{
		if(instance.GetType()!= typeof(SaveDataClass.SaveDataTestClass))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SaveDataClass.SaveDataTestClass), instance.GetType());
		bool x__ = instance.sdcb;
		if(x__) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(x__, writer);
		}
		float x__1 = instance.sdcf;
		if(x__1 != 0) {
			// A float is written as four fixed bytes and a double as eight, rather than as
			// varints.
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
			ProtoBuf.ProtoWriter.WriteSingle(x__1, writer);
		}
		double x__2 = instance.sdcd;
		if(x__2 != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed64, writer);
			ProtoBuf.ProtoWriter.WriteDouble(x__2, writer);
		}
		int x__3 = instance.sdci;
		if(x__3 != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(x__3, writer);
		}
		long x__4 = instance.sdcl;
		if(x__4 != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt64(x__4, writer);
		}
		var x__5 = instance.sdcil;
		if(x__5 != null) {
			var items = x__5;
			// Each element gets its own field-6 header, which is the unpacked encoding. An empty
			// list writes nothing, so it reads back the same as a null one.
			foreach(int x in items) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(x, writer);
			}
		}
		SaveDataClass.BitchState x__6 = instance.sdbs;
		if(x__6 != null) {
			// The nested object is length-delimited. StartSubItem opens the sub-item, the
			// BitchState Write fills the body, and EndSubItem completes it.
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token__ = ProtoBuf.ProtoWriter.StartSubItem(x__6, writer);
			Write(x__6, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token__, writer);
		}
	}
	private static SaveDataClass.SaveDataTestClass Read(SaveDataClass.SaveDataTestClass instance, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num) {
			case 1:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					bool x__ = reader.ReadBoolean();
					instance.sdcb = x__;
					continue;
				}
			case 2:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					float x__1 = reader.ReadSingle();
					instance.sdcf = x__1;
					continue;
				}
			case 3:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					double x__2 = reader.ReadDouble();
					instance.sdcd = x__2;
					continue;
				}
			case 4:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					int x__3 = reader.ReadInt32();
					instance.sdci = x__3;
					continue;
				}
			case 5:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					long x__4 = reader.ReadInt64();
					instance.sdcl = x__4;
					continue;
				}
			case 6:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					var x__5 = instance.sdcil;
					var list__ = x__5;
					// Values are appended to any list already on the instance, so reading into an
					// existing object merges with its contents.
					if(x__5 == null) x__5  = new System.Collections.Generic.List<int>();
					// Both encodings are accepted. Unpacked values arrive as separate Variant
					// fields and are read while the next header is again field 6. Packed values
					// arrive as one length-delimited block and are read until it is exhausted.
					if(reader.WireType != ProtoBuf.WireType.String) {
						int field = reader.FieldNumber;
						do {
							x__5.Add(reader.ReadInt32());
						} while (reader.TryReadFieldHeader(field));
					} else {
						ProtoBuf.SubItemToken token__5 = ProtoBuf.ProtoReader.StartSubItem(reader);
						while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader)) {
							x__5.Add(reader.ReadInt32());
						}
						ProtoBuf.ProtoReader.EndSubItem(token__5, reader);
					}
					// The list is assigned back only when a new one had to be created here.
					if(list__ != x__5) instance.sdcil = x__5;
					continue;
				}
			case 7:
				{
					if(instance == null) {
						instance = new SaveDataClass.SaveDataTestClass();
						ProtoBuf.ProtoReader.NoteObject(instance, reader);
					}
					var x__6 = instance.sdbs;
					ProtoBuf.SubItemToken token__6 = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The existing sdbs is passed in, so its values are updated in place. When it
					// is null, the BitchState Read creates a new one.
					var x__7 = Read(x__6, reader);
					ProtoBuf.ProtoReader.EndSubItem(token__6, reader);
					if (x__7 != null)
					instance.sdbs = x__7;
					continue;
				}
			}
			if(instance == null) {
				instance = new SaveDataClass.SaveDataTestClass();
				ProtoBuf.ProtoReader.NoteObject(instance, reader);
			}
			reader.SkipField();
		}
		if(instance == null) {
			instance = new SaveDataClass.SaveDataTestClass();
			ProtoBuf.ProtoReader.NoteObject(instance, reader);
		}
		return instance;
	}

	protected override int GetKeyImpl(System.Type type) {
		// Returns -1 for a type not in knownTypes.
		return System.Array.IndexOf(knownTypes, type);
	}

	protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter writer) {
		switch (key) {
			case 0: Write((SaveDataClass.BitchState)value, writer); break;
			case 1: Write((SaveDataClass.SaveDataTestClass)value, writer); break;
			// An unknown key writes nothing.
			default: break;
		}
	}

	protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader reader) {
		switch (key) {
			case 0: return Read((SaveDataClass.BitchState)value, reader);
			case 1: return Read((SaveDataClass.SaveDataTestClass)value, reader);
			// An unknown key yields null.
			default: return null;
		}
	}
}
