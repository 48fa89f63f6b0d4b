/*
 * Keeps the best clear time per stage for each arena and saves the records to an encrypted XML
 * file. Records are grouped by arena name, and each list holds at most one record per stage index.
 * AddArenaRecord keeps the lower clear time when a stage is recorded again. SaveArenaRecord writes
 * each record's encrypted values as Base64 attributes through a crypto stream keyed from the
 * device ID. LoadArenaRecord reads them back with the same key and IV, rebuilds each list through
 * AddArenaRecord and sorts it by stage.
 */
using System.Collections;
using System.Xml;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

public class ArenaRecordCompare : IComparer<ArenaRecord>
{
    #region IComparer<ArenaRecord>
    /// <summary>
    /// Orders by stage index, ascending: the first argument sorts before the second when its index
    /// is smaller, and clear time is ignored.
    /// </summary>
    public int Compare(ArenaRecord rhs, ArenaRecord lhs )
    {
        if ( rhs.StageIndex.Value < lhs.StageIndex.Value )
            return -1;
        if ( rhs.StageIndex.Value > lhs.StageIndex.Value )
            return 1;

        return 0;
    }
    #endregion
}

public class ArenaRecord
{
    /// <summary>
    /// The values live in crypto properties, and their Base64 buffers are what gets written to the
    /// save file.
    /// </summary>
    private DelegateIntCryptoProperty   m_stageIndex      = new DelegateIntCryptoProperty( true );
    private DelegateFloatCryptoProperty m_clearTime       = new DelegateFloatCryptoProperty( true );

    public ArenaRecord()
    {
    }

    public DelegateIntCryptoProperty StageIndex
    {
        get { return m_stageIndex; }
    }

    public DelegateFloatCryptoProperty ClearTime
    {
        get { return m_clearTime;  }
    }
}

public class ArenaSaveProperty
{
    private const string                                            nameToSave          = "arenarecord.bin";
    private Dictionary<string, List<ArenaRecord>>                   m_clearArena        = new Dictionary<string, List<ArenaRecord>>();

    public ArenaSaveProperty()
    {
    }

    public Dictionary<string, List<ArenaRecord>> ArenaRecords
    {
        get { return m_clearArena; }
    }

    public static string GetSaveFileName()
    {
        // On Android the file goes under the persistent data path; elsewhere it goes into a
        // Documents folder relative to the data path's parent. For example, a data path of
        // /Game/App/Data gives /Game/App/../Documents/arenarecord.bin.
        if( Application.platform == RuntimePlatform.Android )
        {
            string path = Application.persistentDataPath;
            if( !System.IO.Directory.Exists( path ) )
            {
                System.IO.Directory.CreateDirectory( path );
            }

            return path + nameToSave;
        }

        string workingDir = Application.dataPath;
        string documentsPath = workingDir.Substring(0, workingDir.LastIndexOf("/")) + "/../Documents/";
        // The directory is created as a side effect, so even IsExistSaveData can create it.
        if (!System.IO.Directory.Exists(documentsPath))
        {
            System.IO.Directory.CreateDirectory(documentsPath);
        }

        return documentsPath + nameToSave;
    }


    public static bool IsExistSaveData
    {
        get { return System.IO.File.Exists( GetSaveFileName() ); }
    }

    //  정렬
    public void SortRecord( string key )
    {
        // Unknown keys are ignored rather than creating an empty list.
        if ( !m_clearArena.ContainsKey( key ) )
            return;

        List<ArenaRecord> records = m_clearArena[key];

        ArenaRecordCompare compare = new ArenaRecordCompare();
        records.Sort( compare.Compare );
    }

    //  기록 추가
    public void AddArenaRecord( string key, int stageIndex, float clearTime )
    {
        if ( m_clearArena.ContainsKey( key ) == false )
            m_clearArena.Add( key, new List<ArenaRecord>() );

        List<ArenaRecord> records = m_clearArena[key];
        // The stage index identifies a record within one arena; a repeated stage is merged here,
        // not stored twice.
        ArenaRecord record = records.Find( delegate( ArenaRecord rhs ) { return rhs.StageIndex.Value == stageIndex; } );
        if ( record == null )
        {
            ArenaRecord newRecord = new ArenaRecord();
            newRecord.StageIndex.Value = stageIndex;
            newRecord.ClearTime.Value = clearTime;

            records.Add( newRecord );
        }
        else if ( record.ClearTime.Value >= clearTime )
        {
            record.ClearTime.Value = clearTime;
        }
    }

    public void AddArenaRecord( string key,ArenaRecord record )
    {
        if ( m_clearArena.ContainsKey(key) == false )
            m_clearArena.Add( key, new List<ArenaRecord>() );

        List<ArenaRecord> records = m_clearArena[key];
        ArenaRecord findRecord = records.Find( delegate( ArenaRecord rhs ) { return rhs.StageIndex.Value == record.StageIndex.Value; } );
        if ( findRecord == null )
        {
            // The passed object itself is stored, so later changes to it show up in the list.
            records.Add( record );
        }
        else if ( findRecord.ClearTime.Value >= record.ClearTime.Value )
        {
            findRecord.ClearTime.Value = record.ClearTime.Value;
        }
    }

    //  세이브 파일 만들기
    public static void SaveArenaRecord( string filename , ArenaSaveProperty arenaSaveProperty )
    {
        // Key and IV must match the ones LoadArenaRecord derives, or the file cannot be read back.
        byte[] key = SaveProperty.GetKeyByCustumString( Weldato.Security.DeviceID );

        byte[] IV  = new Guid( Weldato.Security.DefaultIV ).ToByteArray();

        StreamWriter sw = Weldato.Stream.CreateCryptoStreamWriter( filename, key, IV, FileMode.Create );
        XmlTextWriter writer = new XmlTextWriter( sw );
        writer.Formatting = Formatting.Indented;
	
	    // Write down the XML declaration
	    writer.WriteStartDocument();

	    // Start our first node in the XML file
	    writer.WriteStartElement("ArenaRecord");

        foreach ( KeyValuePair<string,List<ArenaRecord>> dnArenaRecord in arenaSaveProperty.ArenaRecords )
        {
            
            // Start nested node
            writer.WriteStartElement( "ArenaName" );
            writer.WriteAttributeString( "Name", dnArenaRecord.Key );
            // Count tells the loader how many Stage elements to consume under this arena.
            writer.WriteAttributeString( "Count", dnArenaRecord.Value.Count.ToString() );

            foreach ( ArenaRecord record in dnArenaRecord.Value )
            {
                writer.WriteStartElement( "Stage" );

                // Stored as the encrypted buffers in Base64, not as readable numbers.
                writer.WriteAttributeString( "Index", record.StageIndex.BufferBase64 );
                writer.WriteAttributeString( "ClearTime", record.ClearTime.BufferBase64 );

                writer.WriteEndElement();
            }

            //  Name
            writer.WriteEndElement();
        }

        //  ArenaRecord
        writer.WriteEndElement();

	    // End our XML document
	    writer.WriteEndDocument();

	    // Finish the document
	    writer.Close();
    }

    //  Load
    public static void LoadArenaRecord( string filename , ref ArenaSaveProperty arenaSaveProperty )
    {
        Debug.Log( "LoadArenaRecord");
        byte[] key = SaveProperty.GetKeyByCustumString( Weldato.Security.DeviceID );
        byte[] IV = new Guid( Weldato.Security.DefaultIV ).ToByteArray();
        
        StreamReader sr = Weldato.Stream.CreateCryptoStreamReader( filename, key, IV, FileMode.Open );
        XmlTextReader reader = new XmlTextReader(sr);
        // With no resolver, external resources referenced in the file are not fetched.
        reader.XmlResolver = null;


        // Existing records are discarded, so the result reflects only the file.
        arenaSaveProperty.ArenaRecords.Clear();

        while ( reader.Read() )
        {
            if ( reader.Name == "ArenaName" && reader.NodeType == XmlNodeType.Element )
            {
                string name = reader.GetAttribute( "Name" );
                int count = int.Parse( reader.GetAttribute( "Count" ) );

                for ( int index = 0; index < count; ++index )
                {
                    ArenaRecord record = new ArenaRecord();

                    // Two reads step past the whitespace of the indented layout onto the next
                    // Stage element, so this loop depends on the Indented formatting
                    // SaveArenaRecord uses.
                    reader.Read();

                    reader.Read();

                    record.StageIndex.BufferBase64 = reader.GetAttribute( "Index" );
                    record.ClearTime.BufferBase64 = reader.GetAttribute( "ClearTime" );

                    // Going through AddArenaRecord merges repeated stage indexes and keeps the
                    // fastest time.
                    arenaSaveProperty.AddArenaRecord( name, record );
                }

                // Each arena's list is sorted once all of its stages are loaded.
                arenaSaveProperty.SortRecord( name );
            }
        }

        reader.Close();
    }
}
