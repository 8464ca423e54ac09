using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// Another user as the friend and rank lists show them.
	/// </summary>
	public class UserInfoModel : TofuSerializable
	{
		public User user;

		public void Deserialize(BinaryReader input)
		{
			user = (User)SerializationUtil.deserialize(input, typeof(User));
		}

		public void Serialize(BinaryWriter output)
		{
			output.Write(SerializationUtil.Serialize(user));
		}
	}
}
