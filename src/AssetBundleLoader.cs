/// <summary>
/// Downloads the resource at the key through UnityEngine.WWW inside an iterator that the caller
/// drives by hand. Start only builds the enumerator; the WWW object is created on the first Process
/// call, so Size fails until Process has run once. Each Process call advances one step, and IsDone
/// turns true once the download ends. A finished download with nonzero size is passed with its key
/// to the callback; an empty one is only logged. The finalizer unloads any loaded asset bundle.
/// </summary>
public class AssetBundleLoader
{
	private System.Collections.IEnumerator m_routine;

	private string				m_key;
	private UnityEngine.WWW		m_www;
	
	private ExecuteDelegate		m_executeDelegate;
	
	private bool				m_isDone;

	public AssetBundleLoader(string key, ExecuteDelegate callback)
	{
		m_key = key;
		m_executeDelegate = callback;
	}

	~AssetBundleLoader()
	{
		if(m_www != null && m_www.assetBundle != null)
			m_www.assetBundle.Unload(true);
	}
	
	public bool IsDone 	{ get { return m_isDone; } }
	public bool IsProcessing { get { return (null != m_routine); } }
	public int Size 	{ get { return m_www.size; } }

	public void Start()
	{
		m_routine = StartCoroutine().GetEnumerator();
	}

	public void Process()
	{
		m_isDone = !m_routine.MoveNext();
	}
	
	private void Execute()
	{
		if(m_executeDelegate != null)
		{
			m_executeDelegate(m_key, m_www);
		}
	}

	private System.Collections.IEnumerable StartCoroutine()
	{
		m_www = new UnityEngine.WWW(m_key);

		while(!m_www.isDone)
		{
			yield return 0;
		}

		if(m_www.size != 0)
		{
			Execute();
		}
		else
			UnityEngine.Debug.Log("Resource Key isn't exist");
	}
}
