/*
 * Application root component that survives scene loads. Awake loads tables, config and preloaded
 * resources, and writes a default save when none exists; Start registers the game states once;
 * Update runs a periodic garbage collection and the Android back-key quit prompt. The GoTo methods
 * switch the StateManager's Game group, and the Save and Load methods move game and arena records
 * through their property classes. The Open methods launch external pages, and each Send method
 * connects a Client server before its request, returning without sending when the connection
 * fails.
 */
using UnityEngine;


public class Main : MonoBehaviour
{
	/// <summary>
	/// Seconds between the forced collections in Update.
	/// </summary>
	private const float CollectTime	= 5f;
	
	public	StateManager		m_stateManager;
	public	SaveProperty		m_saveProperty;
	public	ArenaSaveProperty	m_arenaSaveProperty;
	public	Client				m_client;
	/// <summary>
	/// Set once RegisterGameState has run, so repeated calls do not register states twice.
	/// </summary>
	public	bool				m_isRegisteredState;
	
	/// <summary>
	/// Holds the open quit box. Unity compares a destroyed object as equal to null, so closing the
	/// box allows a new one to open.
	/// </summary>
	public	GameObject			m_quitMessageBox;
	
	private	float				m_collectTime = CollectTime;
	
	
	//////////////////////////////////////////////  Common property  ///////////////////////////////////////////////
	
	
	public SaveProperty SaveProperty
	{
		get { return m_saveProperty; }
	}
	
	public ArenaSaveProperty ArenaSaveProperty
	{
		get { return m_arenaSaveProperty; }
	}
	
	public Client Client
	{
		get { return m_client; }
	}			
	
	//////////////////////////////////////////////  Common function  ///////////////////////////////////////////////
	
	public void GoToGameMenu()
	{
		// Every GoTo method does nothing when no state manager is assigned.
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GameMenu );
	}
	
	public void GoToGamePlay()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GamePlay );
	}
	
	public void GoToPrologue()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GamePrologue );
	}
	
	public void GoToGameShop()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GameShop );
	}
	
	public void GoToGameOption()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GameOption );
	}
	
	public void GoToGameArenaLobby()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GameArenaLobby );
	}
	
	public void GoToGameArena( string arenaKind )
	{
		if( null == m_stateManager ) return;

		// The cast assumes the registered GameArena state is a GameArenaState. ArenaKind is set
		// before EnableState so the state already knows it when enabled.
		GameArenaState state = m_stateManager.GetState( StateGroupType.Game, StateType.GameArena ) as GameArenaState;
		state.ArenaKind = arenaKind;
		state.EnableState();
	}
	
	public void GoToGameLobby()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GameLobby );
	}

	public void GoToGameReload()
	{
		if( null == m_stateManager ) return;
		
		m_stateManager.EnableState( StateGroupType.Game, StateType.GameReload );
	}
	
	public void RegisterGameState()
	{
		if( false == m_isRegisteredState )
		{
			// States must be registered before the default state of the Game group can be enabled.
			m_stateManager.RegisterState();
			m_stateManager.EnableDefaultState( StateGroupType.Game );
			
			m_isRegisteredState = true;
		}
	}
		
	public void Save()
	{	
		SaveProperty.SaveGameData( SaveProperty.GetSaveFileName(), m_saveProperty );
	}

	public void Load()
	{
		// Only the first call builds and loads data. Later calls keep the in-memory copy, which
		// Save writes back.
		if( null == m_saveProperty )
		{
			m_saveProperty = new SaveProperty(true);
			SaveProperty.LoadGameData( SaveProperty.GetSaveFileName(), ref m_saveProperty );
		}
	}
	
	public void SaveArenaRecord()
	{
		ArenaSaveProperty.SaveArenaRecord( ArenaSaveProperty.GetSaveFileName(), m_arenaSaveProperty );
	}
	
	public void LoadArenaRecord()
	{
		// Both branches create a fresh record; it is filled from disk only when saved arena data
		// exists.
		if( true == ArenaSaveProperty.IsExistSaveData )
		{
			m_arenaSaveProperty = new ArenaSaveProperty();
			ArenaSaveProperty.LoadArenaRecord( ArenaSaveProperty.GetSaveFileName(), ref m_arenaSaveProperty );
		}
		else
		{
			m_arenaSaveProperty = new ArenaSaveProperty();
		}
		
	}
	
	public void LoadConfig()
	{
		// The default of 1 is written only when a key is missing, so existing settings are kept.
		if( false == PlayerPrefs.HasKey("BGM") ) PlayerPrefs.SetInt( "BGM", 1 );
		if( false == PlayerPrefs.HasKey("Sound") ) PlayerPrefs.SetInt( "Sound", 1 );
	
		int value = PlayerPrefs.GetInt("BGM");
		Debug.Log( "BGM Config : " + value );
		
		value = PlayerPrefs.GetInt("Sound");
		Debug.Log( "Sound Config : " + value );		
	}
	
	public void OpenWeldatoOn()
	{
		Debug.Log("OpenWeldatoOn");
		Application.OpenURL("http://m.weldato.example/Game/GameList.aspx");
	}
	
	public void OpenWeldatoForum()
	{
		Debug.Log("OpenWeldatoForum");
		Application.OpenURL("http://m.weldato.example/Forum/list.aspx?gid=8");
	}
	
	public void OpenWeldatoMoreGames()
	{
		Debug.Log("OpenWeldatoMoreGames");
		
		string url;
		// The platform ID comes from the InAppPurchase on the object named GameApplication.
		InAppPurchase purchase = GameObject.Find("GameApplication").GetComponent<InAppPurchase>();
		url = string.Format( "http://moregame.weldato.example/moregame/default.aspx?deviceid={0}&gameid=0007&platform={1}&country=KR", SystemInfo.deviceUniqueIdentifier, purchase.ProductID.platformID );
		
		Application.OpenURL(url);
	}
	
	public void OpenWeldatoPrimaryPage( int index )
	{
		// An index of 0 never opens a page.
		if( index == 0 ) return;
		
		int storeIndex = PlayerPrefs.GetInt("PrimaryIndex");
		int storeViewCount = PlayerPrefs.GetInt("PrimaryViewCount");
		
		// The view count is tracked per index. A new index stores count 0 and opens the page, and
		// each repeat raises the count and opens it again until a call finds count 3. Repeats of
		// one index therefore open it four times in all. Before anything is stored, GetInt returns
		// 0, which never matches a nonzero index.
		if( storeIndex == index && storeViewCount == 3 ) return;
		
		if( storeIndex != index )
		{
			PlayerPrefs.SetInt("PrimaryIndex", index);
			PlayerPrefs.SetInt("PrimaryViewCount", 0);
		}
		else
		{
			storeViewCount++;
			PlayerPrefs.SetInt("PrimaryViewCount", storeViewCount);
		}
		
		Debug.Log("OpenPrimaryPage");
		
		// This reads the InAppPurchase on this same object, while OpenWeldatoMoreGames looks it up
		// on GameApplication.
		InAppPurchase inAppPurchase = gameObject.GetComponent<InAppPurchase>();
		
		float width  = inAppPurchase.ProductID.primaryWidth ;
		float height = inAppPurchase.ProductID.primaryHeight;
		// Centres the view in normalized screen space: a width of 0.8 gives a start of 0.1.
		float startX = (1.0f - width ) / 2.0f;
		float startY = (1.0f - height) / 2.0f;
		
		Debug.Log( "Start X : " + startX );
		Debug.Log( "Start Y : " + startY );
		
		// On iPhone the page opens in an embedded web view of the computed size; elsewhere it goes
		// to the external browser.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			NativeToolkitBinding.openWebView( string.Format( "http://moregame.weldato.example/primary.aspx?idx={0}", index ),  startX, startY, width, height, true );
		else
			Application.OpenURL( string.Format( "http://moregame.weldato.example/primary.aspx?idx={0}", index ) );
	}
	
	public void OpenReviewPage()
	{
		Debug.Log("OpenReviewPage");
		InAppPurchase inAppPurchase = gameObject.GetComponent<InAppPurchase>();
		Application.OpenURL( inAppPurchase.ProductID.reviewPage );
	}
	
	public void SendDeviceConfirm()
	{
		Debug.Log("Send DeviceConfirm");
		
		// Each request connects first and is dropped without notice if connecting fails.
		if( false == m_client.GameServer.Connect() ) return;
		m_client.SendDeviceConfirm();
	}
	
	public void SendBuyItem( short itemID, byte itemFlag )
	{
		if( false == m_client.GameServer.Connect() ) return;
		
		m_client.SendBuyItem( itemID, itemFlag );
	}
	
	public void SendRequestRank( short pageNumber, short returnCount )
	{
		if( false == m_client.GameServer.Connect() )
		{
			// Ranking is the only request that shows the user a message when the connection fails.
			GameObject message = ResourceManager.Instance.RetrieveUI ( "CannotConnectRankingServerMessageBox" );
			Instantiate (message);
			return;
		}
			
		m_client.SendRequestRank( pageNumber, returnCount );		
	}
	
	public void SendSetRank( string userID, int wave, float playTime )
	{
		// Runs that stop at wave 1 are not reported.
		if( 1 == wave ) return;		
		if( false == m_client.GameServer.Connect() ) return;
		
		// Seconds become whole milliseconds, truncated: 12.3456 is sent as 12345.
		int intPlayTime = (int)(playTime * 1000);
		m_client.SendSetRank( userID, wave, intPlayTime );
	}
	
	public void SendGetPrimary()
	{
		Debug.Log("Send Primary");
		
		if( false == m_client.GameServer.Connect() ) return;
		m_client.SendGetPrimary();
	}
	
	public void SendPayCheck( string payCode )
	{
		// Payment checks use the pay server rather than the game server.
		if( false == m_client.PayServer.Connect() ) return;
		Debug.Log("Sending...");
		
		m_client.SendPayCheck( payCode );
	}
	
	public void SendGetCubic()
	{
		if( false == m_client.GameServer.Connect() ) return;
		Debug.Log("Sending...");
		
		m_client.SendGetCubic();
	}
	
	public void SendSetCubicLog()
	{
		if( false == m_client.GameServer.Connect() ) return;
		Debug.Log("Sending...");
		
		m_client.SendSetCubicLog();
	}
	
	///////////////////////////////////////////////////  Popup  ////////////////////////////////////////////////////
	
	public void OpenQuitGameMessageBox()
	{
		// Only one quit box can be open at a time.
		if( null != m_quitMessageBox ) return;
		
		GameObject messageBox = ResourceManager.Instance.RetrieveUI ( "QuitMessageBox" );
		m_quitMessageBox = Instantiate ( messageBox ) as GameObject;
	}
	

	//-------------------------------------------  Inherit From MonoBehaviour  ---------------------------------------------//
	
	#region MonoBehaviour
	
	private void Awake()
	{
		// Quitting is allowed again on every launch, whatever value was stored before.
		PlayerPrefs.SetInt("IsAbleToQuit", 1);
		
		DataTable.LoadTable();
		
		LoadConfig();

		ResourceManager.Instance.PreLoadEffect();
		ResourceManager.Instance.PreLoadUI();

		// Keeps this object, and with it the state manager and save data, across scene loads.
		DontDestroyOnLoad( gameObject );
		
		// A fresh install gets a default save before any Load call.
		if( false == SaveProperty.IsExistSaveData ) SaveProperty.SaveByDefaultValue();
	}
	
	public void Start()
	{
		RegisterGameState();
	}
	
	public void Update()
	{
		// Counts down in real frame time and forces a collection every 5 seconds.
		m_collectTime -= Time.deltaTime;
			
		if( m_collectTime < 0.0f )
		{
			System.GC.Collect();
			
			m_collectTime = CollectTime;
		}
		
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyUp(KeyCode.Escape) )
			{	
				// The back key is ignored while the logo state is showing.
				if( true == m_stateManager.IsEnable( StateGroupType.Game, StateType.GameLogo ) ) return;
				
				// A missing key is treated as 1, meaning quitting is allowed.
				int isAbleToQuit = PlayerPrefs.GetInt("IsAbleToQuit", 1);
				if( isAbleToQuit == 0 ) return;
				
				OpenQuitGameMessageBox();
			}		
		}
	}
	
	#endregion
}
