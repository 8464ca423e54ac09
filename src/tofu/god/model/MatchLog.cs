/*
 * Holds two strings for one match, a time log and a game log, which Deserialize reads from the
 * stream in that order.
 */
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class MatchLog  : TofuSerializable{
		public string timeLog;
		public string gameLog;

		public MatchLog(){
			
		}

		public void Deserialize(BinaryReader input){
			timeLog = SerializationUtil.ReadString (input);
			gameLog = SerializationUtil.ReadString (input);
		}
		public void Serialize(BinaryWriter output){
		}
	}
}
