/*
 * Loads every game data table by deserializing one XML document per table type and then setting
 * that table's TableName. LoadTable reads each table from a pair of text assets. The key asset is
 * read through a reader built from the shared default key and IV, and its text yields the key and
 * IV for the matching data asset. LoadTableFromPC reads the same tables as plain XML files from
 * the PC save folder. Both share the static isLoaded flag, so once either one has run to the end,
 * every later call to either returns at once.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Serialization;

public class DataTable
{
    /// <summary>
    /// Set only after the last table has loaded. A load that throws partway leaves it false, so the
    /// next call starts again from the first table.
    /// </summary>
    static bool isLoaded = false;
    public static bool IsLoaded { get { return isLoaded; } }

    /// <summary>
    /// The text read from key must hold at least 64 characters, and each 32-character half must be
    /// 32 hex digits that Guid accepts. A shorter text makes Substring throw
    /// ArgumentOutOfRangeException, and non-hex text makes the Guid constructor throw
    /// FormatException.
    /// </summary>
    public static void InitializeTable<T>( byte[] key, byte[] data)
    {
        MemoryStream keyStream = new MemoryStream(key);
        MemoryStream dataStream = new MemoryStream(data);

        // The key asset itself is read with a fixed key and IV taken from these two Guids, and
        // each ToByteArray yields 16 bytes.
        Guid defaultKey = new Guid(Weldato.Security.DefaultKey);
        Guid defaultIV = new Guid(Weldato.Security.DefaultIV);

        StreamReader keyCryptoStreamReader = Weldato.Stream.CreateCryptoStreamReader(keyStream
            , defaultKey.ToByteArray()
            , defaultIV.ToByteArray());

        string cryptoKey = keyCryptoStreamReader.ReadToEnd();
        keyCryptoStreamReader.Close();

        // Example: for a 64-character text, characters 0-31 become the data key and characters
        // 32-63 the data IV. Guid.ToByteArray stores its first three fields little-endian, so the
        // 16 bytes do not follow the hex digits in written order.
        Guid xmlKey = new Guid(cryptoKey.Substring(0, 32));
        Guid xmlIV = new Guid(cryptoKey.Substring(32, 32));

        StreamReader xmlCryptoStreamReader = Weldato.Stream.CreateCryptoStreamReader(dataStream
            , xmlKey.ToByteArray()
            , xmlIV.ToByteArray());

        // Malformed XML makes Deserialize throw InvalidOperationException, which propagates out of
        // the load method before isLoaded is set.
        XmlSerializer xmlReader = new XmlSerializer(typeof(T));
		xmlReader.Deserialize(xmlCryptoStreamReader);
		xmlCryptoStreamReader.Close();
	}

    /// <summary>
    /// Reads plain XML with no key. Closing the StreamReader also closes the stream passed in, so
    /// callers must not read from that stream afterwards.
    /// </summary>
    public static void InitializeTable<T>(Stream stream)
    {
        StreamReader reader = new StreamReader(stream);
        XmlSerializer xmlReader = new XmlSerializer(typeof(T));
        xmlReader.Deserialize(reader);
        reader.Close();
    }

    // 모든 테이블 로딩
    // Android & Win32 (PC)
    public static void LoadTable()
    {
        if (isLoaded) return;

        // Each block fetches the data asset and its key asset by matching paths, initializes the
        // table type, then names the property table. If RetrieveObject returns null, reading
        // .bytes throws NullReferenceException.
        TextAsset textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Item");
        TextAsset keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Item");
        DataTable.InitializeTable<ItemTable>(keyAsset.bytes, textAsset.bytes);
        // Each TableName assignment follows its InitializeTable call, so a name is set only once
        // that table's data has been read without error.
        Table<ItemProperty>.TableName = "Item";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/WeaponType");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/WeaponType");
        DataTable.InitializeTable<WeaponTypeTable>(keyAsset.bytes, textAsset.bytes);
        Table<WeaponTypeProperty>.TableName = "WeaponType";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/EquipSlotSet");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/EquipSlotSet");
        DataTable.InitializeTable<EquipSlotSetTable>(keyAsset.bytes, textAsset.bytes);
        // The generic argument here is EquipSlotSet itself, the same type GetEquipSlotSet reads
        // through Table<EquipSlotSet>.
        Table<EquipSlotSet>.TableName = "EquipSlotSetTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Character");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Character");
        DataTable.InitializeTable<CharacterTable>(keyAsset.bytes, textAsset.bytes);
        Table<CharacterProperty>.TableName = "CharacterTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Animation");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Animation");
        DataTable.InitializeTable<AnimationTable>(keyAsset.bytes, textAsset.bytes);
        Table<AnimationProperty>.TableName = "AnimationTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/String");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/String");
        DataTable.InitializeTable<StringTable>(keyAsset.bytes, textAsset.bytes);
        Table<StringProperty>.TableName = "StringTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/TriggerShape");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/TriggerShape");
        DataTable.InitializeTable<TriggerShapeTable>(keyAsset.bytes, textAsset.bytes);
        Table<TriggerShapeProperty>.TableName = "TriggerShapeTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/AI");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/AI");
        DataTable.InitializeTable<AITable>(keyAsset.bytes, textAsset.bytes);
        Table<AIProperty>.TableName = "AITable";
        
        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/AISet");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/AISet");
        DataTable.InitializeTable<AISetTable>(keyAsset.bytes, textAsset.bytes);
        Table<AISetProperty>.TableName = "AISetTable"; 

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Stage");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Stage");
        DataTable.InitializeTable<StageTable>(keyAsset.bytes, textAsset.bytes);
        Table<StageProperty>.TableName = "StageTable"; 

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Skill");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Skill");
        DataTable.InitializeTable<SkillTable>(keyAsset.bytes, textAsset.bytes);
        Table<SkillProperty>.TableName = "SkillTable"; 

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Buff");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Buff");
        DataTable.InitializeTable<BuffTable>(keyAsset.bytes, textAsset.bytes);
        Table<BuffProperty>.TableName = "BuffTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/ShopItem");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/ShopItem");
        DataTable.InitializeTable<ShopItemTable>(keyAsset.bytes, textAsset.bytes);
        Table<ShopItemProperty>.TableName = "ShopItemTable";

        textAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Arena");
        keyAsset = ResourceManager.Instance.RetrieveObject<TextAsset>("Resources/XML/Key/Arena");
        DataTable.InitializeTable<ArenaTable>(keyAsset.bytes, textAsset.bytes);
        Table<ArenaProperty>.TableName = "ArenaTable";

        isLoaded = true;

    }

    // 모든 테이블 로딩(PC)
    public static void LoadTableFromPC()
    {
        if (isLoaded) return;
    
        // 디버깅을 위한 PC 전용 테이블 로딩
        string path = SaveProperty.GetPCSaveFilePath();

        // File names are appended directly to the path, so GetPCSaveFilePath must return a path
        // ending in a directory separator. FileMode.Open throws FileNotFoundException when a file
        // is absent, which leaves isLoaded false.
        string filePath = path + "item.xml";
        FileStream itemStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<ItemTable>(itemStream);
        // InitializeTable has already closed this stream through its reader, so this second Close
        // has no further effect.
        itemStream.Close();
        Table<ItemProperty>.TableName = "ItemTable";

        filePath = path + "WeaponType.xml";
        FileStream weaponStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<WeaponTypeTable>(weaponStream);
        weaponStream.Close();
        Table<WeaponTypeProperty>.TableName = "WeaponTypeTable";

        filePath = path + "EquipSlotSet.xml";
        FileStream itemSetStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<EquipSlotSetTable>(itemSetStream);
        itemSetStream.Close();
        Table<EquipSlotSet>.TableName = "EquipSlotSetTable";

        filePath = path + "Character.xml";
        FileStream charStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<CharacterTable>(charStream);
        charStream.Close();
        Table<CharacterProperty>.TableName = "CharacterTable";

        filePath = path + "Animation.xml";
        FileStream animStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<AnimationTable>(animStream);
        animStream.Close();
        Table<AnimationProperty>.TableName = "AnimationTable";

        filePath = path + "String.xml";
        FileStream stringStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<StringTable>(stringStream);
        stringStream.Close();
        Table<StringProperty>.TableName = "StringTable";

        filePath = path + "TriggerShape.xml";
        FileStream triggerShapeStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<TriggerShapeTable>(triggerShapeStream);
        triggerShapeStream.Close();
        Table<TriggerShapeProperty>.TableName = "TriggerShapeTable";

        filePath = path + "AI.xml";
        FileStream aiStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<AITable>(aiStream);
        aiStream.Close();
        Table<AIProperty>.TableName = "AITable"; 

        filePath = path + "AISet.xml";
        FileStream aiSetStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<AISetTable>(aiSetStream);
        aiSetStream.Close(); 
        Table<AISetProperty>.TableName = "AISetTable";

        filePath = path + "Stage.xml";
        FileStream stageStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<StageTable>(stageStream);
        stageStream.Close(); 
        Table<StageProperty>.TableName = "StageTable";

        filePath = path + "Skill.xml";
        FileStream skillStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<SkillTable>(skillStream);
        skillStream.Close();
        Table<SkillProperty>.TableName = "SkillTable";

        filePath = path + "Buff.xml";
        FileStream buffStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<BuffTable>(buffStream);
        buffStream.Close();
        Table<BuffProperty>.TableName = "BuffTable";

        filePath = path + "ShopItem.xml";
        FileStream shopItemStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<ShopItemTable>(shopItemStream);
        shopItemStream.Close();
        Table<ShopItemProperty>.TableName = "ShopItemTable";

        filePath = path + "Arena.xml";
        FileStream arenaStream = new FileStream(filePath, FileMode.Open);
        DataTable.InitializeTable<ArenaTable>(arenaStream);
        arenaStream.Close();
        Table<ArenaProperty>.TableName = "ArenaTable";

        isLoaded = true;
    }

    /// <summary>
    /// test에 사용하기 위한 함수
    /// </summary>
    public string[] GetEquipSlotSet(int id)
    {
        // Unlike the loaders, this is an instance method and needs a DataTable object. It returns
        // null when id has no row. Otherwise it returns a five-element array in the fixed order
        // Body, Head, Shoulder, Chest, Hand, so index 1 is the Head entry.
        EquipSlotSet property = Table<EquipSlotSet>.GetProperty(id);
        if (null == property) return null;

        List<string> result = new List<string>();
        result.Add(property.Body);
        result.Add(property.Head);
        result.Add(property.Shoulder);
        result.Add(property.Chest);
        result.Add(property.Hand);

        return result.ToArray();
    }
}
