/*
 * Turns TofuSerializable objects and arrays into bytes and back. Each model class writes its
 * fields with the Write helpers and reads them with the Read helpers in the same order. Serialize
 * and deserialize add the presence byte around one object, and the array methods add the count.
 * Each writing call fills a fresh MemoryStream and returns its bytes, and the caller writes those
 * bytes into its own stream, as Hand does.
 */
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
			byte[] bytes = BitConverter.GetBytes(value);
			// BitConverter follows the machine's byte order. Reversing on little-endian machines
			// makes the output big-endian everywhere, so 1 becomes 00 00 00 01.
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			output.Write(bytes);
		}

		public static void WriteLong(BinaryWriter output, long value)
		{
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			output.Write(bytes);
		}

		public static void WriteBool(BinaryWriter output, bool value)
		{
			output.Write((byte)(value ? 1 : 0));
		}

		public static void WriteString(BinaryWriter output, string value)
		{
			// A null string is written like an empty one, with length 0, so it reads back as empty
			// and never as null.
			byte[] bytes = Encoding.UTF8.GetBytes(value == null ? string.Empty : value);
			// The prefix counts bytes, not characters. A 3-letter word with one letter that takes
			// two UTF-8 bytes gets length 4.
			WriteInt(output, bytes.Length);
			output.Write(bytes);
		}

		static byte[] ReadExactly(BinaryReader input, int count)
		{
			byte[] data = input.ReadBytes(count);
			// BinaryReader.ReadBytes returns fewer bytes at the end of the stream instead of
			// throwing, and this check turns that case into EndOfStreamException.
			if (data.Length < count) throw new EndOfStreamException();
			return data;
		}

		public static int ReadInt(BinaryReader input)
		{
			byte[] bytes = ReadExactly(input, 4);
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			return BitConverter.ToInt32(bytes, 0);
		}

		public static long ReadLong(BinaryReader input)
		{
			byte[] bytes = ReadExactly(input, 8);
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			return BitConverter.ToInt64(bytes, 0);
		}

		public static bool ReadBool(BinaryReader input)
		{
			return ReadExactly(input, 1)[0] != 0;
		}

		public static string ReadString(BinaryReader input)
		{
			int length = ReadInt(input);
			// A negative length makes ReadBytes throw ArgumentOutOfRangeException rather than
			// EndOfStreamException.
			return Encoding.UTF8.GetString(ReadExactly(input, length));
		}

		public static byte[] Serialize(TofuSerializable obj)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			WriteObject(writer, obj);
			// ToArray copies only the bytes written, not the stream's spare capacity.
			return stream.ToArray();
		}

		static void WriteObject(BinaryWriter writer, TofuSerializable obj)
		{
			// A 0 byte stands for null and nothing follows it. A 1 byte is followed by the
			// object's own Serialize output.
			writer.Write((byte)(obj == null ? 0 : 1));
			if (obj != null) obj.Serialize(writer);
		}

		public static byte[] SerializeArray(TofuSerializable[] array)
		{
			// Each element gets its own presence byte, so null elements survive the round trip.
			return WriteArray(array, WriteObject);
		}

		public static byte[] SerializeLongArray(long[] array)
		{
			return WriteArray(array, WriteLong);
		}

		// An int count, then the elements.
		static byte[] WriteArray<T>(T[] array, Action<BinaryWriter, T> write)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			// Reading Length on a null array throws NullReferenceException.
			WriteInt(writer, array.Length);
			foreach (T value in array) {
				write(writer, value);
			}
			return stream.ToArray();
		}

		public static TofuSerializable deserialize(BinaryReader input, Type type)
		{
			// The type needs a public parameterless constructor for Activator.CreateInstance. If
			// it does not implement TofuSerializable, the cast throws InvalidCastException.
			if (ReadExactly(input, 1)[0] == 0) return null;
			TofuSerializable obj = (TofuSerializable)Activator.CreateInstance(type);
			obj.Deserialize(input);
			return obj;
		}

		public static TofuSerializable[] deserializeArray(BinaryReader input, Type type)
		{
			return ReadArray(input, i => deserialize(i, type));
		}

		public static int[] deserializeIntArray(BinaryReader input)
		{
			return ReadArray(input, ReadInt);
		}

		public static long[] deserializeLongArray(BinaryReader input)
		{
			return ReadArray(input, ReadLong);
		}

		public static string[] deserializeStringArray(BinaryReader input)
		{
			return ReadArray(input, ReadString);
		}

		// An int count, then that many elements.
		static T[] ReadArray<T>(BinaryReader input, Func<BinaryReader, T> read)
		{
			// The count sizes the array before any element is read. A count of 0 gives an empty
			// array, and a negative count throws OverflowException.
			T[] array = new T[ReadInt(input)];
			for (int i = 0; i < array.Length; i++) {
				array[i] = read(input);
			}
			return array;
		}
	}
}
