using UnityEngine;


public	class TestEn : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Each identifier byte is XORed with this key, cycling every 6 bytes.
		byte[] xr = {2,3,4,5,6,7};
		byte[] bs = Packet.PROTOCOL_IDENTIFIER;
			
		sbyte[] sbs = new sbyte[bs.Length];

		for(int i =0;i<bs.Length;i++)
			sbs [i] = (sbyte)(bs [i] ^ xr [i%xr.Length]);
		// Assumes the identifier has at least 4 bytes.
		Debug.Log (sbs[0]+" "+sbs[1]+" "+sbs[2]+" "+sbs[3]);
		Debug.Log (86);

		Debug.Log ((byte)86);

		Debug.Log ((byte)((sbyte)(84)));
		Debug.Log ((sbyte)(84));


	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

}
