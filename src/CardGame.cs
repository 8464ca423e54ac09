using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// type holds one of the hand constants below; chi holds the three rows.
/// </summary>
public class BinhHand : tofu.god.serialization.TofuSerializable {
	public const int BINH_LUNG = -1;
	public const int NORMAL = 0;
	public const int SANH_RONG = 10;
	public const int DONG_MAU_13 = 9;
	public const int DONG_MAU_12 = 8;
	public const int BA_THUNG = 7;
	public const int BA_SANH = 6;
	public const int LUC_PHE_BON = 5;

	public int at;
	public int type;
	public BinhChi[] chi = new BinhChi[3]; 
	
	public void Deserialize(System.IO.BinaryReader input){
		// Fields are read in the order type, at, rows, which must match the server's write order.
		type = tofu.god.serialization.SerializationUtil.ReadInt(input);
		at = tofu.god.serialization.SerializationUtil.ReadInt(input);
		tofu.god.serialization.TofuSerializable[] s=tofu.god.serialization.SerializationUtil.deserializeArray(input,typeof(BinhChi));
		// Rows fill the fixed slots in the order received.
		for (int i = 0; i < s.Length; i++) {
			chi[i]= (BinhChi) s[i];
		}

	}
	
	/// <summary>
	/// Hands are only read from the server, so nothing is written.
	/// </summary>
	public void Serialize(System.IO.BinaryWriter output){}
}
public class BinhHandGame {
	public List<CardGame>[] chi = new List<CardGame>[3];
	public BinhHandGame(){
		// Every row list exists from construction, so clear and the row setters never meet null.
		for (int i=0; i<3; i++) {
			chi[i] = new List<CardGame>();
		}
	}
	public void clear(){
		for (int i=0; i<3; i++) {
			chi[i].Clear();
		}
	}
	/// <summary>
	/// indexChi is 1-based: rows 1 to 3 map to slots 0 to 2.
	/// </summary>
	public void setScale(Vector3 scale, int indexChi){
		foreach(CardGame item in chi[indexChi-1]) {
			item.gameObject.transform.localScale = scale;
		}
	}
	public void setPos(float increase, int indexChi){
		foreach(CardGame item in chi[indexChi-1]) {
			// Only z shifts by increase; x and y stay.
			item.gameObject.transform.position = new Vector3(item.gameObject.transform.position.x,item.gameObject.transform.position.y,item.gameObject.transform.position.z+increase);
		}
	}
	public void showAce() {

	}

}
