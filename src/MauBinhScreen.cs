using tofu.god.model;

/// <summary>
/// The table screen members other classes reach; they do what TaLaScreen's members of the same
/// names do. The screen shares TienLenBaseScreen's code but has its own Instance and table.
/// </summary>
public class MauBinhScreen : TienLenBaseScreen {
	public static new Table table;
	/// <summary>
	/// 1 when a reconnect loads the screen fresh, -1 when the screen was already open.
	/// </summary>
	public static int reconnectType;

	private static MauBinhScreen instance = null;
	public static new MauBinhScreen Instance { get { return instance; } }

	void Awake(){
		instance = this;
		table = Config.currentTable;
	}

	void OnDestroy(){
		instance = null;
	}
}
