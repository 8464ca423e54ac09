/*
 * Fills one row of a table list from a TableInfo, showing one icon per seat instead of a single
 * count. SetTableGame writes the id, name and short bet text, marks seat icons by occupancy, picks
 * up to two badges and enables the row's collider. SetNoTableGame hides every icon and label and
 * disables the collider. setTableBG stripes rows, and Click passes the stored TableInfo to
 * ManageTableScreen.
 */
using UnityEngine;
using tofu.god.model;

public class TableGame : MonoBehaviour {
	public TableInfo tableInfo;
	public tk2dTextMesh idLabel;
	public tk2dSprite theLoaiSprite;
	public tk2dTextMesh nameTableLabel;
	public tk2dTextMesh betLabel;
	public GameObject BG;
	public tk2dSprite[] playerCountIcons;
	public tk2dSprite[] vipIcons;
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
		if(tableInfo.name!=null){
			nameTableLabel.text=tableInfo.name;		
		}
		else{
			nameTableLabel.text="Không còn gì để mất";
		}
		
		string number=Config.ConvertAmountToShortText(tableInfo.minBet );
		betLabel.text = number;
		
		// Seats are drawn in two runs: taken seats as "nguoiTrang", then free seats as "nguoiDen"
		// up to maxNumberOfPlayer. With size 2, max 4 and five icons, icons 0 and 1 are taken, 2
		// and 3 are free, and 4 is hidden. size and maxNumberOfPlayer must not exceed
		// playerCountIcons.Length, or indexing throws. If size exceeds maxNumberOfPlayer, the free
		// run draws nothing.
		for(int i=0;i<tableInfo.size;i++)
		{
			playerCountIcons[i].SetSprite("nguoiTrang");
			playerCountIcons[i].gameObject.SetActive(true);
		}
		for(int i=tableInfo.size;i<tableInfo.maxNumberOfPlayer;i++)
		{
			playerCountIcons[i].SetSprite("nguoiDen");
			playerCountIcons[i].gameObject.SetActive(true);
		}
		// Hides icons beyond this table's seat count.
		for(int i=tableInfo.maxNumberOfPlayer ;i<playerCountIcons.Length;i++)
		{
			playerCountIcons[i].gameObject.SetActive(false);
		}
			
		// Slot 0 takes the first badge that applies, in the order A (tableType 1), B (special1 1),
		// S, V. Slot 1 then shows S or V if one still applies, else it is hidden. For example,
		// special1 1, solo 0 and vip 3 show B then V.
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
		}else if(tableInfo.special1 == 1){
			vipIcons[0].SetSprite("B");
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
		
		for(int i=0;i<playerCountIcons.Length;i++)
		{
			playerCountIcons[i].gameObject.SetActive(false);
		}
		for(int i=0;i<vipIcons.Length;i++)
		{
			vipIcons[i].gameObject.SetActive(false);
		}
	}
	
	public void setTableBG(int index){
		// Odd indexes show BG, so consecutive rows alternate.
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
