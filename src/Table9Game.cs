/*
 * Fills one row of a table list from a TableInfo: SetTableGame writes the id, name, short bet
 * text, one occupancy sprite with a (size/max) count and up to two badges, and turns the row's
 * collider on. SetNoTableGame hides those parts and turns the collider off, so an unused row is
 * blank and can't be tapped. setTableBG stripes rows by index, and Click hands the stored
 * TableInfo to ManageTableScreen.
 */
using UnityEngine;
using tofu.god.model;

public class Table9Game : MonoBehaviour {
	public TableInfo tableInfo;
	public tk2dTextMesh idLabel;
	public tk2dSprite theLoaiSprite;
	public tk2dTextMesh nameTableLabel;
	public tk2dTextMesh betLabel;
	public GameObject BG;
	public tk2dSprite[] vipIcons;
	public tk2dTextMesh txtPlayers;
	public tk2dSprite spritePlayer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetTableGame(TableInfo _tableInfo)
	{
		tableInfo = _tableInfo;
		// A row cleared by SetNoTableGame is shown and tapped again.
		GetComponentInChildren<BoxCollider>().enabled=true;
		idLabel.gameObject.SetActive(true);
		nameTableLabel.gameObject.SetActive(true);
		betLabel.gameObject.SetActive(true);
		
		idLabel.text= tableInfo.id + "";
		// A null name falls back to a fixed text, so the label never keeps the previous table's
		// name.
		if(tableInfo.name!=null){
			nameTableLabel.text=tableInfo.name;		
		}
		else{
			nameTableLabel.text="Không còn gì để mất";
		}
		
		string number=Config.ConvertAmountToShortText(tableInfo.minBet );
		betLabel.text = number;
		
		int maxPlayer=tableInfo.maxNumberOfPlayer ;
		// One sprite sums up occupancy. With maxNumberOfPlayer 9, size 0 gives "nguoiDen" and
		// sizes 1 to 8 give "4tren9": 1 to 4 pass the first test and 5 to 8 pass the second, since
		// 9 / 2 is 4. A size of 9 or more gives "nguoiTrang".
		if(tableInfo.size==0)
		{
			spritePlayer.SetSprite("nguoiDen");
		}else if(tableInfo.size <= (maxPlayer / 2))
		{
			spritePlayer.SetSprite("4tren9");
		}else if(tableInfo.size <= (maxPlayer - 1))
		{
			spritePlayer.SetSprite("4tren9");
		}else{
			spritePlayer.SetSprite("nguoiTrang");
			
		}
		spritePlayer.gameObject.SetActive(true);
		txtPlayers.text = "(" + tableInfo.size + "/" + maxPlayer + ")";
		txtPlayers.gameObject.SetActive(true);
			
		// Slot 0 takes the first badge that applies, in the order A, S, V, and slot 1 takes the
		// next one or is hidden. For example, tableType 0, solo 1 and vip 2 show S then V.
		// vipIcons needs at least two entries.
		if(tableInfo.tableType == 1){
			vipIcons[0].SetSprite("A");
			vipIcons[0].gameObject.SetActive(true);
			if(tableInfo.solo == 1){
				vipIcons[1].SetSprite("S");
				vipIcons[1].gameObject.SetActive(true);
			}else if(tableInfo.vip>0){
				vipIcons[1].SetSprite("V");
				vipIcons[1].gameObject.SetActive(true);
			}else{
				vipIcons[1].gameObject.SetActive(false);
			}
		}else if(tableInfo.solo == 1){
			vipIcons[0].SetSprite("S");
			vipIcons[0].gameObject.SetActive(true);
			
			if(tableInfo.vip>0){
				vipIcons[1].SetSprite("V");
				vipIcons[1].gameObject.SetActive(true);
			}else{
				vipIcons[1].gameObject.SetActive(false);
			}
		}else if(tableInfo.vip>0){
			vipIcons[0].SetSprite("V");
			vipIcons[0].gameObject.SetActive(true);
			
			vipIcons[1].gameObject.SetActive(false);
			
		}else{
			vipIcons[0].gameObject.SetActive(false);
			vipIcons[1].gameObject.SetActive(false);
		}
	}
	
	
	public void SetNoTableGame()
	{
		GetComponentInChildren<BoxCollider>().enabled=false;
		
		idLabel.gameObject.SetActive(false);
		
		theLoaiSprite.gameObject.SetActive(false);
		
		nameTableLabel.gameObject.SetActive(false);
		
		betLabel.gameObject.SetActive(false);
		
		spritePlayer.gameObject.SetActive(false);
		txtPlayers.gameObject.SetActive(false);
		for(int i=0;i<vipIcons.Length;i++)
		{
			vipIcons[i].gameObject.SetActive(false);
		}
	}
	
	public void setTableBG(int index){
		// Odd indexes show BG, giving alternating stripes. In C# -1 % 2 is -1, so negative odd
		// indexes also show it.
		if(index % 2 == 0){
			this.BG.SetActive(false);
		}else{
			this.BG.SetActive(true);
		}
	}
	
	void Click()
	{
		ManageTableScreen.Instance.ChoiceTable(tableInfo );
	}
}
