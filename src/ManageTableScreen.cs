using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The table list of the game in Config.gameTID: one row per table (Table9Game for tables of more
/// than four seats, TableGame otherwise), blank rows up to ROWS, play now and table creation.
/// </summary>
public class ManageTableScreen : LobbyScreen {
	public static ManageTableScreen Instance;
	const int ROWS = 6;
	List<GameObject> rows = new List<GameObject>();

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ShowUser();
		ClientRequest.TableSearch(new TableFilter(Config.gameTID.domain, 0, 0, true));
	}

	/// <summary>
	/// Table list (1001) or the created table (1008) [net].
	/// </summary>
	public void ShowListTable(List<TableInfo> tables){
		ThreadControl.QueueOnMainThread(delegate () {
			for(int i = 0; i < rows.Count; i++) Destroy(rows[i]);
			rows.Clear();
			for(int i = 0; i < Mathf.Max(ROWS, tables.Count); i++){
				if(i < tables.Count && tables[i].maxNumberOfPlayer > 4){
					Table9Game row = NewRow<Table9Game>(i);
					row.SetTableGame(tables[i]);
					row.setTableBG(i);
				}else if(i < tables.Count){
					TableGame row = NewRow<TableGame>(i);
					row.SetTableGame(tables[i]);
					row.setTableBG(i);
				}else{
					TableGame row = NewRow<TableGame>(i);
					row.SetNoTableGame();
					row.setTableBG(i);
				}
			}
		});
	}

	T NewRow<T>(int i) where T : Component {
		T row = Instantiate(Resources.Load(typeof(T).Name, typeof(T))) as T;
		// the row prefab's tap area (SetNoTableGame turns it off)
		row.gameObject.AddComponent<BoxCollider>();
		row.transform.parent = transform;
		row.transform.localPosition = new Vector3(0, -60 * i, 0);
		rows.Add(row.gameObject);
		return row;
	}

	public void ChoiceTable(TableInfo info){
		ClientRequest.TableJoin(info);
	}

	public void PlayNow(){
		ClientRequest.PlayNow(new TableFilter(Config.gameTID.domain, 0, 0, true));
	}

	/// <summary>
	/// After a table error (alert 100) the list is asked again.
	/// </summary>
	public void Reset(){
		ClientRequest.TableSearch(new TableFilter(Config.gameTID.domain, 0, 0, true));
	}

	/// <summary>
	/// Alert 101 (no free table): creates one with the create request of the game, at the lowest
	/// bet of the channel (config casino.*) the user's gold falls in.
	/// </summary>
	public void AutoCreatTable(){
		string domain = Config.gameTID.domain;
		ConfigKeyInfo.getChannelInfo();
		int createBet = ConfigKeyInfo.listOfListBet[ConfigKeyInfo.startChannel - 1][0];
		if(domain.Equals("binh")){
			ClientRequest.TableMBCreate(Config.user.name, createBet, 0, 0, 0);
		}else if(domain.Equals("phom")){
			ClientRequest.TableTLCreate(Config.user.name, createBet, 0, 0, 0, 1);
		}else{
			ClientRequest.TableTLBaseCreate(Config.user.name, createBet, 0, 0, 0);
		}
	}

	public void Back(){
		LockScene.Instance.LoadLevel("ListGameScreen");
	}
}
