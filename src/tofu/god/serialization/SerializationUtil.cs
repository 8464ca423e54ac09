using System;
using System.IO;
using System.Text;

namespace tofu.god.serialization
{
	/// <summary>
	/// The wire format: ints and longs big-endian, bool one byte, string as an int byte count and
	/// its UTF-8 bytes, an object as a presence byte (0 null, 1 present) and its own fields, an
	/// array as an int count and its elements. Short data throws EndOfStreamException.
	/// </summary>
	public class SerializationUtil
	{
		public static void WriteInt(BinaryWriter output, int value)
		{
			byte[] temp = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian) Array.Reverse(temp);
			output.Write(temp);
		}

		public static void WriteLong(BinaryWriter output, long value)
		{
			byte[] temp = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian) Array.Reverse(temp);
			output.Write(temp);
		}

		public static void WriteBool(BinaryWriter output, bool value)
		{
			output.Write((byte)(value ? 1 : 0));
		}

		public static void WriteString(BinaryWriter output, string value)
		{
			byte[] tmp = Encoding.UTF8.GetBytes(value == null ? string.Empty : value);
			WriteInt(output, tmp.Length);
			output.Write(tmp);
		}

		static byte[] ReadExactly(BinaryReader input, int count)
		{
			byte[] data = input.ReadBytes(count);
			if (data.Length < count) throw new EndOfStreamException();
			return data;
		}

		public static int ReadInt(BinaryReader input)
		{
			byte[] temp = ReadExactly(input, 4);
			if (BitConverter.IsLittleEndian) Array.Reverse(temp);
			return BitConverter.ToInt32(temp, 0);
		}

		public static long ReadLong(BinaryReader input)
		{
			byte[] temp = ReadExactly(input, 8);
			if (BitConverter.IsLittleEndian) Array.Reverse(temp);
			return BitConverter.ToInt64(temp, 0);
		}

		public static bool ReadBool(BinaryReader input)
		{
			return ReadExactly(input, 1)[0] != 0;
		}

		public static string ReadString(BinaryReader input)
		{
			int length = ReadInt(input);
			return Encoding.UTF8.GetString(ReadExactly(input, length));
		}

		public static byte[] Serialize(TofuSerializable obj)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			WriteObject(writer, obj);
			return stream.ToArray();
		}

		static void WriteObject(BinaryWriter writer, TofuSerializable obj)
		{
			writer.Write((byte)(obj == null ? 0 : 1));
			if (obj != null) obj.Serialize(writer);
		}

		public static byte[] SerializeArray(TofuSerializable[] array)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			WriteInt(writer, array.Length);
			foreach (TofuSerializable obj in array) {
				WriteObject(writer, obj);
			}
			return stream.ToArray();
		}

		public static byte[] SerializeLongArray(long[] array)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			WriteInt(writer, array.Length);
			foreach (long value in array) {
				WriteLong(writer, value);
			}
			return stream.ToArray();
		}

		public static TofuSerializable deserialize(BinaryReader input, Type type)
		{
			if (ReadExactly(input, 1)[0] == 0) return null;
			TofuSerializable obj = (TofuSerializable)Activator.CreateInstance(type);
			obj.Deserialize(input);
			return obj;
		}

		public static TofuSerializable[] deserializeArray(BinaryReader input, Type type)
		{
			TofuSerializable[] array = new TofuSerializable[ReadInt(input)];
			for (int i = 0; i < array.Length; i++) {
				array[i] = deserialize(input, type);
			}
			return array;
		}

		public static int[] deserializeIntArray(BinaryReader input)
		{
			int[] array = new int[ReadInt(input)];
			for (int i = 0; i < array.Length; i++) {
				array[i] = ReadInt(input);
			}
			return array;
		}

		public static long[] deserializeLongArray(BinaryReader input)
		{
			long[] array = new long[ReadInt(input)];
			for (int i = 0; i < array.Length; i++) {
				array[i] = ReadLong(input);
			}
			return array;
		}

		public static string[] deserializeStringArray(BinaryReader input)
		{
			string[] array = new string[ReadInt(input)];
			for (int i = 0; i < array.Length; i++) {
				array[i] = ReadString(input);
			}
			return array;
		}
	}
}
