/*
 * Keeps a per-device record in an encrypted XML file. SaveGenuine writes the device's unique
 * identifier once per session, LoadGenuine reads it back into the shared static property, and
 * Awake loads it at startup. GetSaveFileName picks the file location by platform.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;


[XmlRoot("Genuine")]
public class GenuineProperty
{
	private string deviceID;
	
	
	/// <summary>
	/// Serialized under the element name GenuineCode rather than the property name.
	/// </summary>
	[XmlElement("GenuineCode")]
	public string DeviceID
	{
		get { return deviceID; }
		set { deviceID = value; }
	}
}

public class Genuine : MonoBehaviour
{
	private static GenuineProperty s_genuineProperty;
	
	public static string nameToSave = "genuine.bin";
	public static int	freeStageCount = 10;
	
	public static string GetSaveFileName()
	{		
		if( Application.platform == RuntimePlatform.Android )
		{
			string path = Application.persistentDataPath;
			
			if( !Directory.Exists(path) )
               Directory.CreateDirectory( path );
			
			// The persistent data path and the file name are joined without adding a separator.
			return path + nameToSave;
		}
		else
		{
			string path = Application.dataPath;
			// Goes one folder above dataPath and then up again to Documents. A dataPath of
			// "/A/B/Game.app/Data" gives "/A/B/Game.app/../Documents/".
			string dir = path.Substring( 0, path.LastIndexOf("/") ) + "/../Documents/";
	
			if( !Directory.Exists(dir) )
               Directory.CreateDirectory( dir );
		
			return dir + nameToSave;
		}
	}
	
	public static bool IsGenuine
	{
		get { return true; }
	}
	
	public static void SaveGenuine()
	{
		// Returns early when a record is already held, whether from an earlier save or from
		// LoadGenuine, so the file is written at most once per session.
		if( null != s_genuineProperty ) return;
		
		s_genuineProperty = new GenuineProperty();
		s_genuineProperty.DeviceID = SystemInfo.deviceUniqueIdentifier;
		
		string filename = GetSaveFileName();
		// Guid.ToByteArray yields 16 bytes each for the key and IV. LoadGenuine builds the same
		// pair, so the file can only be read back with these values.
		byte[] key		= new Guid( Weldato.Security.DefaultKey ).ToByteArray();
		byte[] vector	= new Guid( Weldato.Security.DefaultIV ).ToByteArray();
		
		StreamWriter streamWriter = Weldato.Stream.CreateCryptoStreamWriter( filename, key, vector, FileMode.Create );
		
		XmlSerializer serializer = new XmlSerializer( typeof(GenuineProperty) );
		serializer.Serialize( streamWriter, s_genuineProperty );
		
		streamWriter.Close();
	}
	
	public static void LoadGenuine()
	{
		string filename = GetSaveFileName();
		
		// If there is no file, the static record stays null, which leaves SaveGenuine free to
		// write one.
		if( false == File.Exists ( filename ) ) return;

		byte[] key		= new Guid( Weldato.Security.DefaultKey ).ToByteArray();
		byte[] vector	= new Guid( Weldato.Security.DefaultIV ).ToByteArray();
		
		StreamReader streamWriter = Weldato.Stream.CreateCryptoStreamReader( filename, key, vector, FileMode.Open );
		
		XmlSerializer serializer = new XmlSerializer( typeof(GenuineProperty) );
		s_genuineProperty = serializer.Deserialize( streamWriter ) as GenuineProperty;
		
		streamWriter.Close();
	}
	
	void Awake()
	{
		LoadGenuine();
		Debug.Log("IsGenuine : " + IsGenuine );
	}
	
	public void OnGUI()
	{
	}
}
