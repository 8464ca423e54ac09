/*
 * Holds a user's profile: id, name, level, percenExp, avatarId, a nested TID, status, gender,
 * phone, birthDay, vip, avatarUrl, taiphu, taiphuTitle, vipDay and myCode. Deserialize and
 * Serialize use the same field order, so a User written with one reads back with the other. The
 * copy constructor builds a field-by-field duplicate.
 */
using tofu.god.serialization;
using System.IO;

namespace tofu.god.model
{
	public class User : TofuSerializable
	{
		public int id;
		public string name= string.Empty;
		/// <summary>
		/// level, percenExp and avatarId start at -1 rather than 0 until Deserialize or the copy
		/// constructor sets them.
		/// </summary>
		public int level = -1;
		public int percenExp = -1;
		public int avatarId = -1;
		public TID tid;
		public string status= string.Empty;
		public int gender;
		public string phone= string.Empty;
		public string birthDay= string.Empty;
		public int vip;
		public string avatarUrl= string.Empty;
		public int taiphu;
		public string taiphuTitle= string.Empty;
		public long vipDay;

		public string myCode= string.Empty;
			
		public User ()
		{
		}
		/// <summary>
		/// Assigns every field from copy, so the new User starts with the same values; tid is
		/// assigned as is, not deserialized again.
		/// </summary>
		public User(User copy){
			id = copy.id;
			name = copy.name;
			level = copy.level;
			percenExp = copy.percenExp;
			avatarId = copy.avatarId;
			tid = copy.tid;
			status = copy.status;
			gender = copy.gender;
			phone = copy.phone;
			birthDay = copy.birthDay;
			vip = copy.vip;
			avatarUrl = copy.avatarUrl;
			taiphu = copy.taiphu;
			taiphuTitle = copy.taiphuTitle;
			vipDay = copy.vipDay;
			myCode = copy.myCode;

		}
		/// <summary>
		/// Reads every field in declaration order; the strings replace the empty defaults with
		/// whatever ReadString returns.
		/// </summary>
		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt (input);
			name = SerializationUtil.ReadString (input);
			level = SerializationUtil.ReadInt (input);
			percenExp = SerializationUtil.ReadInt (input);
			avatarId = SerializationUtil.ReadInt (input);
			tid = (TID)SerializationUtil.deserialize (input, typeof(TID));
			status = SerializationUtil.ReadString (input);
			gender = SerializationUtil.ReadInt (input);
			phone =	SerializationUtil.ReadString (input);
			birthDay =	SerializationUtil.ReadString (input);
			vip = SerializationUtil.ReadInt (input);
			avatarUrl = SerializationUtil.ReadString (input);
			taiphu = SerializationUtil.ReadInt (input);
			taiphuTitle = SerializationUtil.ReadString (input);
			vipDay = SerializationUtil.ReadLong (input);
			myCode = SerializationUtil.ReadString (input);
		}
		public void Serialize (BinaryWriter output)
		{
			SerializationUtil.WriteInt (output, id);
			SerializationUtil.WriteString (output, name);
			SerializationUtil.WriteInt (output, level);
			SerializationUtil.WriteInt (output, percenExp);
			SerializationUtil.WriteInt (output, avatarId);
			// tid is written as the bytes SerializationUtil.Serialize returns, matching the
			// deserialize call that reads it.
			output.Write(SerializationUtil.Serialize(tid));
			SerializationUtil.WriteString (output, status);
			SerializationUtil.WriteInt (output, gender);
			SerializationUtil.WriteString (output, phone);
			SerializationUtil.WriteString (output, birthDay);
			SerializationUtil.WriteInt (output, vip);
			SerializationUtil.WriteString (output, avatarUrl);
			SerializationUtil.WriteInt (output, taiphu);
			SerializationUtil.WriteString (output, taiphuTitle);
			SerializationUtil.WriteLong (output, vipDay);
			SerializationUtil.WriteString (output, myCode);
		}
	}
}
