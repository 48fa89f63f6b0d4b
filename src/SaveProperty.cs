/*
 * Keeps each scalar of the save in one of two name-to-property dictionaries, which the constructor
 * fills, and keeps the slot weapons and owned items in two lists. SaveGameData walks the
 * dictionaries to write one root element whose attribute names are the dictionary keys, then
 * writes one child element per list entry. LoadGameData reads the root's attributes back by the
 * same keys and appends each child to the list its element name picks. Both take the cipher key
 * from the device ID and the IV from Weldato.Security.DefaultIV, so a file reads back only where
 * both are the same.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player's save: counters, money, equipment and item lists as crypto properties. The file is
/// XML written through the crypto writer with this device's key, values as the properties' base64
/// buffers, like the arena records.
/// </summary>
public class SaveProperty
{
    private const string nameToSave = "gamedata.bin";

    /// <summary>
    /// Handed to every property this save makes: the scalars, items added later and items read back
    /// by LoadGameData.
    /// </summary>
    private bool m_isCrypto;
    /// <summary>
    /// Maps each int scalar's name to its property; the name is also its XML attribute, so renaming
    /// a key stops it matching files written before.
    /// </summary>
    private Dictionary<string, DelegateIntCryptoProperty> m_intValues = new Dictionary<string, DelegateIntCryptoProperty>();
    private Dictionary<string, DelegateFloatCryptoProperty> m_floatValues = new Dictionary<string, DelegateFloatCryptoProperty>();

    private DelegateIntCryptoProperty m_stage;
    private DelegateIntCryptoProperty m_isClearPrologueStage;
    private DelegateIntCryptoProperty m_clearCount;
    private DelegateIntCryptoProperty m_resetCount;
    private DelegateIntCryptoProperty m_totalMonsterKillCount;
    private DelegateFloatCryptoProperty m_playTime;
    private DelegateIntCryptoProperty m_totalAcquiredGold;
    private DelegateIntCryptoProperty m_deathCount;
    private DelegateIntCryptoProperty m_gold;
    private DelegateIntCryptoProperty m_cubic;
    private DelegateFloatCryptoProperty m_hp;
    private DelegateIntCryptoProperty m_maxSP;
    private DelegateIntCryptoProperty m_body;
    private DelegateIntCryptoProperty m_helmet;
    private DelegateIntCryptoProperty m_chest;
    private DelegateIntCryptoProperty m_weaponSlotCount;
    private DelegateIntCryptoProperty m_hasReceipt;
    /// <summary>
    /// One entry per weapon placed in a slot, its value the item ID, written as WeaponInSlot
    /// elements.
    /// </summary>
    private List<DelegateIntCryptoProperty> m_weaponsInSlot = new List<DelegateIntCryptoProperty>();
    /// <summary>
    /// Every owned item's ID, written as OwnedItem elements.
    /// </summary>
    private List<DelegateIntCryptoProperty> m_ownedItems = new List<DelegateIntCryptoProperty>();

    /// <summary>
    /// Each name must be new, because Dictionary.Add throws on a repeated key; two scalars can't
    /// share an attribute name.
    /// </summary>
    public SaveProperty(bool isCrypto)
    {
        m_isCrypto = isCrypto;

        m_stage = AddInt("Stage");
        m_isClearPrologueStage = AddInt("IsClearPrologueStage");
        m_clearCount = AddInt("ClearCount");
        m_resetCount = AddInt("ResetCount");
        m_totalMonsterKillCount = AddInt("TotalMonsterKillCount");
        m_playTime = AddFloat("PlayTime");
        m_totalAcquiredGold = AddInt("TotalAcquiredGold");
        m_deathCount = AddInt("DeathCount");
        m_gold = AddInt("Gold");
        m_cubic = AddInt("Cubic");
        m_hp = AddFloat("HP");
        m_maxSP = AddInt("MaxSP");
        m_body = AddInt("Body");
        m_helmet = AddInt("Helmet");
        m_chest = AddInt("Chest");
        m_weaponSlotCount = AddInt("WeaponSlotCount");
        m_hasReceipt = AddInt("HasReceipt");
    }

    private DelegateIntCryptoProperty AddInt(string name)
    {
        DelegateIntCryptoProperty property = new DelegateIntCryptoProperty(m_isCrypto);
        property.Value = 0;
        m_intValues.Add(name, property);
        return property;
    }

    private DelegateFloatCryptoProperty AddFloat(string name)
    {
        DelegateFloatCryptoProperty property = new DelegateFloatCryptoProperty(m_isCrypto);
        property.Value = 0f;
        m_floatValues.Add(name, property);
        return property;
    }

    public DelegateIntCryptoProperty Stage { get { return m_stage; } }
    public DelegateIntCryptoProperty IsClearPrologueStage { get { return m_isClearPrologueStage; } }
    public DelegateIntCryptoProperty ClearCount { get { return m_clearCount; } }
    public DelegateIntCryptoProperty ResetCount { get { return m_resetCount; } }
    public DelegateIntCryptoProperty TotalMonsterKillCount { get { return m_totalMonsterKillCount; } }
    public DelegateFloatCryptoProperty PlayTime { get { return m_playTime; } }
    public DelegateIntCryptoProperty TotalAcquiredGold { get { return m_totalAcquiredGold; } }
    public DelegateIntCryptoProperty DeathCount { get { return m_deathCount; } }
    public DelegateIntCryptoProperty Gold { get { return m_gold; } }
    public DelegateIntCryptoProperty Cubic { get { return m_cubic; } }
    public DelegateFloatCryptoProperty HP { get { return m_hp; } }
    public DelegateIntCryptoProperty MaxSP { get { return m_maxSP; } }
    public DelegateIntCryptoProperty Body { get { return m_body; } }
    public DelegateIntCryptoProperty Helmet { get { return m_helmet; } }
    public DelegateIntCryptoProperty Chest { get { return m_chest; } }
    public DelegateIntCryptoProperty WeaponSlotCount { get { return m_weaponSlotCount; } }
    public DelegateIntCryptoProperty HasReceipt { get { return m_hasReceipt; } }
    public List<DelegateIntCryptoProperty> WeaponsInSlot { get { return m_weaponsInSlot; } }
    public List<DelegateIntCryptoProperty> OwnedItems { get { return m_ownedItems; } }

    /// <summary>
    /// List entries are kept out of the dictionaries; SaveGameData writes them as child elements,
    /// not attributes.
    /// </summary>
    private DelegateIntCryptoProperty CreateItem(int id)
    {
        DelegateIntCryptoProperty item = new DelegateIntCryptoProperty(m_isCrypto);
        item.Value = id;
        return item;
    }

    public void AddOwnedItemByID(int id)
    {
        m_ownedItems.Add(CreateItem(id));
    }

    public void AddWeaponInSlotByID(int id)
    {
        m_weaponsInSlot.Add(CreateItem(id));
    }

    public void RemoveWeaponInSlotByID(int id)
    {
        // Removes every entry holding that ID, so a weapon slotted twice loses both slots.
        m_weaponsInSlot.RemoveAll(rhs => rhs.Value == id);
    }

    /// <summary>
    /// The two slots holding the weapons exchange them.
    /// </summary>
    public void SwapWeaponInsSlotByID(int fromID, int toID)
    {
        // Only values change, so each slot keeps its place: slots [56, 70] swapped with (56, 70)
        // become [70, 56]. Both IDs must be present, as Find returns null for a missing one. With
        // fromID equal to toID both finds give one entry, which keeps that ID.
        DelegateIntCryptoProperty from = m_weaponsInSlot.Find(rhs => rhs.Value == fromID);
        DelegateIntCryptoProperty to = m_weaponsInSlot.Find(rhs => rhs.Value == toID);
        from.Value = toID;
        to.Value = fromID;
    }

    /// <summary>
    /// 16 bytes derived from the string (its MD5 hash), so each device has its own key.
    /// </summary>
    public static byte[] GetKeyByCustumString(string src)
    {
        return MD5.HashData(Encoding.UTF8.GetBytes(src));
    }

    public static string GetSaveFileName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path + nameToSave;
        }

        string workingDir = Application.dataPath;
        // Cuts dataPath at its last '/' to its parent folder and climbs one more:
        // /A/B/Game.app/Data gives /A/B/Game.app/../Documents/, that is /A/B/Documents/.
        string documentsPath = workingDir.Substring(0, workingDir.LastIndexOf("/")) + "/../Documents/";
        if (!Directory.Exists(documentsPath))
        {
            Directory.CreateDirectory(documentsPath);
        }
        return documentsPath + nameToSave;
    }

    /// <summary>
    /// The folder of the plain PC tables: Tables beside the game's assembly, ending in a separator.
    /// </summary>
    public static string GetPCSaveFilePath()
    {
        return Path.GetDirectoryName(typeof(SaveProperty).Assembly.Location) + "/Tables/";
    }

    public static bool IsExistSaveData
    {
        // Only checks that the file exists; whether it reads back is found on load.
        get { return File.Exists(GetSaveFileName()); }
    }

    /// <summary>
    /// A new game: stage 1 before the prologue, the knight's starter helmet, chest and sword in two
    /// slots, 5 SP and full HP.
    /// </summary>
    public static void SaveByDefaultValue()
    {
        SaveProperty property = new SaveProperty(true);
        property.Stage.Value = 1;
        property.Helmet.Value = 1;
        property.Chest.Value = 9;
        property.WeaponSlotCount.Value = 2;
        property.MaxSP.Value = 5;
        // Weapon 56 fills one of the two slots; the owned list holds helmet 1, chest 9 and that
        // weapon, matching Helmet and Chest above.
        property.AddWeaponInSlotByID(56);
        property.AddOwnedItemByID(1);
        property.AddOwnedItemByID(9);
        property.AddOwnedItemByID(56);
        // The Character and Item tables must be loaded first. HP is the knight's base HP raised by
        // both armour pieces' HPRatio: base 100 with ratios 0.1 and 0.2 gives 100 × 1.3 = 130.
        property.HP.Value = Table<CharacterProperty>.GetProperty("Knight").HP
            * (1f + Table<ItemProperty>.GetProperty(1).HPRatio + Table<ItemProperty>.GetProperty(9).HPRatio);

        SaveGameData(GetSaveFileName(), property);
    }

    public static void SaveGameData(string filename, SaveProperty property)
    {
        byte[] key = GetKeyByCustumString(Weldato.Security.DeviceID);
        // ToByteArray gives the Guid's 16 bytes, used as the IV on both save and load.
        byte[] IV = new Guid(Weldato.Security.DefaultIV).ToByteArray();

        // FileMode.Create replaces any earlier save at that path.
        StreamWriter sw = Weldato.Stream.CreateCryptoStreamWriter(filename, key, IV, FileMode.Create);
        XmlTextWriter writer = new XmlTextWriter(sw);
        writer.Formatting = Formatting.Indented;
        writer.WriteStartDocument();
        writer.WriteStartElement("SaveProperty");

        // All attributes are written before WriteItems opens the first child element, because an
        // XML writer can't add attributes to an element once its content has started.
        foreach (KeyValuePair<string, DelegateIntCryptoProperty> value in property.m_intValues)
        {
            writer.WriteAttributeString(value.Key, value.Value.BufferBase64);
        }
        foreach (KeyValuePair<string, DelegateFloatCryptoProperty> value in property.m_floatValues)
        {
            writer.WriteAttributeString(value.Key, value.Value.BufferBase64);
        }
        WriteItems(writer, "WeaponInSlot", property.WeaponsInSlot);
        WriteItems(writer, "OwnedItem", property.OwnedItems);

        writer.WriteEndElement();
        writer.WriteEndDocument();
        // Closing the writer also closes the stream beneath it, pushing out what it buffered.
        writer.Close();
    }

    private static void WriteItems(XmlTextWriter writer, string name, List<DelegateIntCryptoProperty> items)
    {
        foreach (DelegateIntCryptoProperty item in items)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("ID", item.BufferBase64);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Reads the file into the property; its item lists are filled from the file's entries.
    /// </summary>
    public static void LoadGameData(string filename, ref SaveProperty property)
    {
        byte[] key = GetKeyByCustumString(Weldato.Security.DeviceID);
        byte[] IV = new Guid(Weldato.Security.DefaultIV).ToByteArray();

        StreamReader sr = Weldato.Stream.CreateCryptoStreamReader(filename, key, IV, FileMode.Open);
        XmlTextReader reader = new XmlTextReader(sr);
        // With no resolver, no external entity or DTD named in the file is fetched.
        reader.XmlResolver = null;

        while (reader.Read())
        {
            if (reader.NodeType != XmlNodeType.Element) continue;

            if (reader.Name == "SaveProperty")
            {
                // Reads each attribute by the key used on save; for a name missing from the file
                // GetAttribute returns null, and that null is assigned.
                foreach (KeyValuePair<string, DelegateIntCryptoProperty> value in property.m_intValues)
                {
                    value.Value.BufferBase64 = reader.GetAttribute(value.Key);
                }
                foreach (KeyValuePair<string, DelegateFloatCryptoProperty> value in property.m_floatValues)
                {
                    value.Value.BufferBase64 = reader.GetAttribute(value.Key);
                }
            }
            else
            {
                // Any other element is an item: WeaponInSlot goes to the slot list, every other
                // name to the owned list. Entries are appended to what the property already holds,
                // so load into a new SaveProperty or the lists double.
                DelegateIntCryptoProperty item = new DelegateIntCryptoProperty(property.m_isCrypto);
                item.BufferBase64 = reader.GetAttribute("ID");
                (reader.Name == "WeaponInSlot" ? property.WeaponsInSlot : property.OwnedItems).Add(item);
            }
        }

        // Closing the reader also closes the stream it reads.
        reader.Close();
    }
}
