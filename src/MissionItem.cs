/*
 * Fills one mission row from a UserMission: title, description, an icon built at runtime from an
 * asset bundle texture, progress or completion widgets, and reward entries parsed from the
 * mission's gift JSON. setMissionItem must run first, because it stores the mission and the parsed
 * gift node that getMissionId, setDone and TouchItemMission read. sendGetReward locks the scene
 * and requests the reward for this mission id. setDone switches the row to its done state and
 * lists the rewards in an info popup. TouchItemMission opens a dialog or shop chosen by mission
 * id.
 */
using UnityEngine;
using tofu.god.model;
using SimpleJSON;

/// <summary>
/// representative for type of mission item
/// </summary>
public class MissionItem : MonoBehaviour {
	public tk2dTextMesh textTit;
	public tk2dTextMesh textDes;
	public tk2dTextMesh textGift;
	public tk2dTextMesh textDone;
	public tk2dTextMesh textProgress1;
	public tk2dTextMesh textProgress2;
	public GameObject tick;
	public tk2dClippedSprite progressBar;
	public GameObject btReceive;
	public tk2dSprite icon;
	public tk2dTextMesh[] textGiftItem;
	public tk2dSprite[] iconGift;

	private UserMission mission;
	private Texture2D texture;
	private tk2dSpriteCollectionData spriteCollection;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Parsed gift list, kept so setDone can list the same rewards later; it is null until
	/// setMissionItem has run.
	/// </summary>
	private JSONNode dict;
	public void setMissionItem(UserMission userMission)
	{
		this.mission = userMission;

		textTit.text = mission.name;
		textDes.text = mission.des;

		Rect uvRect;
		Vector2 anchor;
		tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.ForTk2dCamera();
		// With one pixel per meter, each texture pixel becomes one world unit, which the fixed
		// 63-unit icon scaling relies on.
		size.pixelsPerMeter = 1.0f;
		string color;
		// A missing avatar leaves texture null, so texture.width throws; the catch only logs, and
		// the icon keeps its previous sprite.
		try {
			texture = LoadAssetFromAssetBundle.Instance.bundleMission.Load(mission.avatar+string.Empty,typeof(Texture2D)) as Texture2D;
			uvRect = new Rect(0,0,texture.width,texture.height);
			anchor = new Vector2(uvRect.width*0.5f,uvRect.height*0.5f);
			spriteCollection = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texture,size,uvRect,anchor);
			spriteCollection.transform.parent = transform;
			icon.SetSprite(spriteCollection,0);
			// Scales the icon to 63 by 63 units whatever the texture size; a 126-pixel-wide
			// texture gets an x scale of 0.5.
			icon.scale = new Vector3(63f/texture.width,63f/texture.height,1);
		} catch(System.Exception)
		{
			Debug.LogError("Thieu anh icon mission "+mission.missionId+ " avatar = "+mission.avatar);
		}

		// At full points, a nonzero reward hides the receive button and shows the done label; a
		// zero reward shows the button instead.
		if(mission.currentPoint == mission.maxPoint)
		{
			textProgress1.gameObject.SetActive(false);
			textProgress2.gameObject.SetActive(false);
			textDone.gameObject.SetActive(mission.reward != 0);
			btReceive.gameObject.SetActive(mission.reward == 0);
			if(mission.reward != 0) color = "^Cff0000ff";
			else if(mission.tick != 0) color = "^Cffffffff";
			else color = "^Cff9101ff";

		} else
		{
			// Type 0 shows only the plain progress label; type 1 shows a count and a clipped bar.
			// Any other type leaves the widgets' visibility unchanged.
			switch(mission.type)
			{
				case 0:
				textDone.gameObject.SetActive(false);
				btReceive.gameObject.SetActive(false);
				textProgress1.gameObject.SetActive(true);
				textProgress2.gameObject.SetActive(false);
				break;
				case 1:
				textDone.gameObject.SetActive(false);
				btReceive.gameObject.SetActive(false);
				textProgress1.gameObject.SetActive(false);
				textProgress2.gameObject.SetActive(true);
				textProgress2.text = mission.currentPoint+"/"+mission.maxPoint;
				// The clip width is the completed fraction, so 3 of 10 points shows 0.3 of the
				// bar.
				progressBar.ClipRect = new Rect(0,0,(float)(mission.currentPoint)/mission.maxPoint,1);
				break;
			}
			if(mission.tick != 0) color = "^Cffffffff";
			else color = "^Cff9101ff";
		}
		textGift.text = color+textGift.text;
		Debug.Log(mission.name + "-gift = " + mission.gift + "---");
		tick.gameObject.SetActive(mission.tick != 0);
		// The gift is read as a list of entries, each with itemId and amount. textGiftItem and
		// iconGift need at least as many slots as there are entries.
		dict = JSONNode.Parse(mission.gift);
		if(dict != null)
		{
			// Centers the rows around zero, 52 units apart: with three gifts y is 52, so the rows
			// sit at 52, 0 and -52.
			float y = 52 * (dict.Count-1)/2;
			for(int i = 0; i < dict.Count; i++)
			{
				var item = dict[i];
				textGiftItem[i].text = color+Config.FormatGold(long.Parse(item["amount"]));
				texture = LoadAssetFromAssetBundle.Instance.bundleItem.Load(item["itemId"],typeof(Texture2D)) as Texture2D;
				if(texture != null)
				{
					uvRect = new Rect(0,0,texture.width,texture.height);
					anchor = new Vector2(uvRect.width*0.5f,uvRect.height*0.5f);
					spriteCollection = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texture,size,uvRect,anchor);
					spriteCollection.transform.parent = transform;
					iconGift[i].SetSprite(spriteCollection,0);
				} else {
					Debug.LogError("loi anh bundle item "+item["itemId"]);
				}
				textGiftItem[i].gameObject.SetActive(true);
				textGiftItem[i].transform.localPosition = new Vector3(206.9f,y-52*i , -1);
			}
		} else {
			Debug.LogError("loi phan thuong rong, mission "+mission.missionId);

		}

	}

	public int getMissionId()
	{
		return mission.missionId;
	}
	public void sendGetReward()
	{
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.sendGetMissionReward(getMissionId());
	}

	public void setDone()
	{
		textDone.gameObject.SetActive(true);
		btReceive.gameObject.SetActive(false);
		if(dict != null)
		{
			string s = string.Empty;
			for(int i = 0; i < dict.Count; i++)
			{
				var item = dict[i];
				s += Config.itemDict[int.Parse(item["itemId"])] +" x " +Config.FormatGold(long.Parse(item["amount"]))+", ";
			}
			// Drops the trailing ", " left by the loop; when there are no entries, s stays empty.
			if(s.Length >= 2) s = s.Substring(0,s.Length-2);
			ThongBao.Instance.ShowInfo("Chúc mừng bạn nhận được "+s);
		} else 
		{
			Debug.LogError("Lỗi phần thưởng nhiệm vụ rỗng : "+mission.missionId);
		}
		SoundManager.Instance.quest();
	}

	public void TouchItemMission() {

		Debug.Log("MISSION ID:" + getMissionId());

		// Ids 17–21 and 22–26 open the same five dialogs in the same order. Ids 7, 8 and 16 set a
		// shop type before opening the shop. Any other id only logs.
		if (getMissionId() == 17) {
			ThongBao.Instance.ShowMissionThanhThaoTLMN(mission.des);
		}
		else if (getMissionId() == 18) {
			ThongBao.Instance.ShowMissionThanhThaoTLMNDEMLA(mission.des);
		}
		else if (getMissionId() == 19) {
			ThongBao.Instance.ShowMissionThanhThaoTLMB(mission.des);
		}
		else if (getMissionId() == 20) {
			ThongBao.Instance.ShowMissionThanhThaoXAM(mission.des);
		}
		else if (getMissionId() == 21) {
			ThongBao.Instance.ShowMissionThanhThaoBINH(mission.des);
		}
		else if (getMissionId() == 22) {
			ThongBao.Instance.ShowMissionThanhThaoTLMN(mission.des);
		}
		else if (getMissionId() == 23) {
			ThongBao.Instance.ShowMissionThanhThaoTLMNDEMLA(mission.des);
		}
		else if (getMissionId() == 24) {
			ThongBao.Instance.ShowMissionThanhThaoTLMB(mission.des);
		}
		else if (getMissionId() == 25) {
			ThongBao.Instance.ShowMissionThanhThaoXAM(mission.des);
		}
		else if (getMissionId() == 26) {
			ThongBao.Instance.ShowMissionThanhThaoBINH(mission.des);
		}
		//DAILY_BUYGOLD 
		else if (getMissionId() == 7) {

			Config.shopType = 2;
			ThongBao.Instance.ShowMissionShop(mission.des);
		}
		//DAILY_USERECOINCARD 
		else if (getMissionId() == 8) {

			Config.shopType = 3;
			ThongBao.Instance.ShowMissionShop(mission.des);
		}
		//DAILY_BUYItem
		else if (getMissionId() == 16) {

			Config.shopType = 1;
			ThongBao.Instance.ShowMissionShop(mission.des);
		}



	}
}
