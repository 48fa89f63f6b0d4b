/*
 * Tests the data layer: the static tables loaded by DataTable and read through Table<T> and its
 * helpers, the encrypted save, arena record and Genuine files, and the crypto and delegate
 * property wrappers. Dump renders a row as text through reflection, so rows from two loads can be
 * compared as strings. ClearLoaded resets DataTable's private isLoaded flag so that LoadTable
 * reads its files again. Tests that need a save start the game through StartGame from GameTest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    // DataTable loads once per process; the tests clear its flag to load again.
    static void ClearLoaded()
    {
        // The field is static, so null is passed as the target object.
        typeof(DataTable).GetField("isLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }

    // Every instance field of a row, its lists and structs included.
    static string Dump(object o)
    {
        if (null == o) return "null";
        Type type = o.GetType();
        // Invariant culture keeps a float such as 1.2 printed as "1.2" on a machine that uses a
        // comma separator, so the text does not change with the machine.
        if (o is string || type.IsPrimitive || type.IsEnum) return Convert.ToString(o, CultureInfo.InvariantCulture);
        List<string> parts = new List<string>();
        // Strings are handled before this check, so they are printed whole and not as a list of
        // characters.
        if (o is IEnumerable)
        {
            foreach (object item in (IEnumerable)o) parts.Add(Dump(item));
            return "[" + string.Join(",", parts) + "]";
        }
        // DeclaredOnly with the base type walk lists each field once, the derived type's fields
        // before its base's.
        for (Type t = type; null != t; t = t.BaseType)
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                parts.Add(field.Name + "=" + Dump(field.GetValue(o)));
        return "{" + string.Join(";", parts) + "}";
    }

    static string Rows<T>() where T : BaseProperty
    {
        Assert.NotEmpty(Table<T>.DataList);
        foreach (T row in Table<T>.DataList)
        {
            // Each row must be the same object whether found by ID or by Name.
            Assert.Same(row, Table<T>.GetProperty(row.ID));
            Assert.Same(row, Table<T>.GetProperty(row.Name));
        }
        return Dump(Table<T>.DataList);
    }

    static string AllRows()
    {
        // The fixed table order makes the two loads produce text in the same order.
        return string.Join("\n", Rows<ItemProperty>(), Rows<WeaponTypeProperty>(), Rows<EquipSlotSet>(),
            Rows<CharacterProperty>(), Rows<AnimationProperty>(), Rows<StringProperty>(), Rows<TriggerShapeProperty>(),
            Rows<AIProperty>(), Rows<AISetProperty>(), Rows<StageProperty>(), Rows<SkillProperty>(), Rows<BuffProperty>(),
            Rows<ShopItemProperty>(), Rows<ArenaProperty>());
    }

    [Fact]
    public void LoadTable_DecryptsEveryTable_SameRowsAsThePlainPCTables()
    {
        ClearLoaded();
        DataTable.LoadTable();
        Assert.True(DataTable.IsLoaded);
        string encrypted = AllRows();

        // A second call reads nothing again.
        ItemProperty helmet = Table<ItemProperty>.GetProperty(1);
        // With the flag already set, LoadTable reads nothing, so the row object stays the same.
        DataTable.LoadTable();
        Assert.Same(helmet, Table<ItemProperty>.GetProperty(1));

        ClearLoaded();
        DataTable.LoadTableFromPC();
        Assert.True(DataTable.IsLoaded);
        // Loading from the PC files builds new row objects, yet their text must match the
        // decrypted tables field for field.
        Assert.NotSame(helmet, Table<ItemProperty>.GetProperty(1));
        Assert.Equal(encrypted, AllRows());
    }

    [Fact]
    public void LoadTableFromPC_MissingTable_ThrowsAndLeavesTablesUnloaded()
    {
        string arena = SaveProperty.GetPCSaveFilePath() + "Arena.xml";
        // Arena.xml is renamed away so the PC load fails; finally renames it back and reloads, so
        // later tests find loaded tables.
        File.Move(arena, arena + ".off");
        try
        {
            ClearLoaded();
            // The missing file raises FileNotFoundException out of the loader, and the loaded flag
            // stays false.
            Assert.Throws<FileNotFoundException>(() => DataTable.LoadTableFromPC());
            Assert.False(DataTable.IsLoaded);
        }
        finally
        {
            File.Move(arena + ".off", arena);
            DataTable.LoadTable();
        }
        Assert.True(DataTable.IsLoaded);
    }

    [Fact]
    public void Tables_LookupsByKindLevelComboAndArena()
    {
        DataTable.LoadTable();
        // Each weapon the shop sells has its weapon type row; damage data by combo (1 is the first hit).
        foreach (ShopItemProperty shopItem in Table<ShopItemProperty>.DataList)
        {
            ItemProperty item = Table<ItemProperty>.GetProperty(shopItem.ItemID);
            // Each shop weapon's weapon type row is found by the name of the item's Kind.
            if (ItemType.Weapon == item.ItemType) Assert.NotNull(Table<WeaponTypeProperty>.GetProperty(item.Kind.ToString()));
        }
        // The combo count 2 is the sword's second blow: a Slash shape at ratio 1.2.
        DamageData damage = WeaponTypeTable.GetDamageData("Sword", 2);
        Assert.Equal("Slash", damage.shape);
        Assert.Equal(1.2f, damage.ratio);
        Assert.Equal("DropElevator", Table<StageProperty>.GetProperty(30).ClearEvent);

        Assert.Equal(2, ItemTable.GetProperty(ItemType.Armor, ItemKind.Helmet, 2).ID);
        // The helmet has a level 2 row with ID 2 but no level 3 row, so the lookup gives null.
        Assert.Null(ItemTable.GetProperty(ItemType.Armor, ItemKind.Helmet, 3));
        Assert.Null(ItemTable.GetPairItem(0));
        Assert.Null(SkillTable.GetSkill(SkillType.Whirlwind, 3));

        List<ArenaProperty> waves = ArenaTable.GetArenaProperties("Default");
        Assert.Equal(new[] { 201, 202, 203 }, waves.ConvertAll(rhs => rhs.StageIndex));
        Assert.All(waves, rhs => Assert.NotNull(Table<StageProperty>.GetProperty(rhs.StageIndex)));
        // An unknown arena gives an empty list, not null.
        Assert.Empty(ArenaTable.GetArenaProperties("Unknown"));
    }

    [Fact]
    public void Tables_AISetsAndEquipSets()
    {
        DataTable.LoadTable();
        AIBehaviorData[] behaviors = Table<AISetProperty>.GetProperty("GoblinAI").GetBehaviorList();
        // Behaviours keep the order of the set's slots; the second is Attack with probability 0.3.
        Assert.Equal(new[] { "Approach", "Attack", "Wait" }, Array.ConvertAll(behaviors, rhs => rhs.name));
        Assert.Equal(0.3f, behaviors[1].probablity);
        Assert.All(behaviors, rhs => Assert.NotNull(Table<AIProperty>.GetProperty(rhs.name)));

        // Slots never set are not "None", so they stay in the list; a slot without a probability throws.
        AISetProperty set = new AISetProperty();
        set.Behavior1 = "Attack,1";
        Assert.Equal(10, set.GetBehaviorList().Length);
        // The setter itself splits the text, so the missing probability fails as soon as it is
        // assigned.
        Assert.Throws<IndexOutOfRangeException>(() => set.Behavior2 = "Attack");

        // A comma decimal separator on the device leaves the probability as written.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // The culture is changed only around the setter, which shows that the parse happens at
        // assignment.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        set.Behavior3 = "Wait,0.5";
        System.Globalization.CultureInfo.CurrentCulture = culture;
        Assert.Equal(0.5f, set.GetBehaviorList()[2].probablity);

        // Body "None" is skipped and Hand is never read.
        Assert.Equal(new[] { 1, 60, 9 }, Table<EquipSlotSet>.GetProperty("KnightSet1").GetEquipments());
        // This lookup returns the row's names as they are, "None" included.
        Assert.Equal(new[] { "None", "Helmet1", "Axe1", "Chest1", "Sword1" }, new DataTable().GetEquipSlotSet(1));
        Assert.Null(new DataTable().GetEquipSlotSet(999));
    }

    [Fact]
    public void GameSave_DefaultOnFirstRun_SavedEncrypted_ReloadsValuesAndLists()
    {
        Main main = StartGame();
        Assert.True(SaveProperty.IsExistSaveData);
        main.Load();
        SaveProperty save = main.SaveProperty;
        main.Load();
        // A second Load keeps the same save object.
        Assert.Same(save, main.SaveProperty);
        Assert.Equal(1, save.Stage.Value);
        Assert.Equal(0, save.IsClearPrologueStage.Value);
        Assert.Equal(new[] { 56 }, save.WeaponsInSlot.ConvertAll(rhs => rhs.Value));
        Assert.Equal(new[] { 1, 9, 56 }, save.OwnedItems.ConvertAll(rhs => rhs.Value));
        // The default HP is the Knight row's HP times 1.2.
        Assert.Equal(Table<CharacterProperty>.GetProperty("Knight").HP * 1.2f, save.HP.Value, 3);

        save.Gold.Value = 1500;
        save.PlayTime.Value = 12.5f;
        save.AddOwnedItemByID(60);
        save.AddWeaponInSlotByID(60);
        save.AddWeaponInSlotByID(57);
        save.SwapWeaponInsSlotByID(56, 57);
        save.RemoveWeaponInSlotByID(60);
        // The slots go [56], then [56, 60], then [56, 60, 57]; the swap gives [57, 60, 56], and
        // the removal leaves [57, 56].
        Assert.Equal(new[] { 57, 56 }, save.WeaponsInSlot.ConvertAll(rhs => rhs.Value));
        main.Save();
        // The class name does not appear in the file text, so the XML is not written in the clear.
        Assert.DoesNotContain("SaveProperty", File.ReadAllText(SaveProperty.GetSaveFileName()));

        SaveProperty loaded = Saved();
        Assert.Equal(1500, loaded.Gold.Value);
        Assert.Equal(12.5f, loaded.PlayTime.Value);
        Assert.Equal(9, loaded.Chest.Value);
        Assert.Equal(new[] { 57, 56 }, loaded.WeaponsInSlot.ConvertAll(rhs => rhs.Value));
        // Putting 57 in a slot did not add it to the owned items; only AddOwnedItemByID did that
        // for 60.
        Assert.Equal(new[] { 1, 9, 56, 60 }, loaded.OwnedItems.ConvertAll(rhs => rhs.Value));

        // The key comes from the device id: another device cannot read the file.
        Host.DeviceId = "another-device";
        SaveProperty other = new SaveProperty(true);
        // With another device id, reading the same file must fail.
        Assert.ThrowsAny<Exception>(() => SaveProperty.LoadGameData(SaveProperty.GetSaveFileName(), ref other));
    }

    [Fact]
    public void ArenaRecords_FastestPerStage_SavedAndLoadedSorted()
    {
        Main main = StartGame();
        main.LoadArenaRecord();
        // A fresh start has no records.
        Assert.Empty(main.ArenaSaveProperty.ArenaRecords);

        main.ArenaSaveProperty.AddArenaRecord("Default", 202, 40f);
        main.ArenaSaveProperty.AddArenaRecord("Default", 201, 30f);
        main.ArenaSaveProperty.AddArenaRecord("Default", 201, 35f);
        main.ArenaSaveProperty.AddArenaRecord("Default", 202, 20f);
        main.SaveArenaRecord();
        main.LoadArenaRecord();

        List<ArenaRecord> records = main.ArenaSaveProperty.ArenaRecords["Default"];
        Assert.Equal(new[] { 201, 202 }, records.ConvertAll(rhs => rhs.StageIndex.Value));
        // For stage 201, 35 s is slower than 30 s and is dropped; for stage 202, 20 s replaces 40
        // s. The reloaded list is sorted by stage index.
        Assert.Equal(new[] { 30f, 20f }, records.ConvertAll(rhs => rhs.ClearTime.Value));
    }

    [Fact]
    public void Genuine_SavesThisDeviceOncePerRun_AndLoadsIt()
    {
        FieldInfo property = typeof(Genuine).GetField("s_genuineProperty", BindingFlags.Static | BindingFlags.NonPublic);
        // Clearing the cached private property lets SaveGenuine write again.
        property.SetValue(null, null);
        Genuine.SaveGenuine();
        Host.DeviceId = "another-device";
        // The second call, with another device id, must not overwrite the first.
        Genuine.SaveGenuine();

        // The default key's GUID bytes are passed as both the key and the IV arguments.
        byte[] key = new Guid(Weldato.Security.DefaultKey).ToByteArray();
        StreamReader reader = Weldato.Stream.CreateCryptoStreamReader(Genuine.GetSaveFileName(), key, key, FileMode.Open);
        GenuineProperty saved = new XmlSerializer(typeof(GenuineProperty)).Deserialize(reader) as GenuineProperty;
        reader.Close();
        Assert.Equal("test-device", saved.DeviceID);

        property.SetValue(null, null);
        Genuine.LoadGenuine();
        // LoadGenuine fills the cleared cache from the file.
        Assert.Equal("test-device", ((GenuineProperty)property.GetValue(null)).DeviceID);
    }

    [Fact]
    public void CryptoProperties_RoundTripCryptedAndPlain_WithCallbacks()
    {
        DelegateIntCryptoProperty crypted = new DelegateIntCryptoProperty(true);
        crypted.Value = 42;
        Assert.Equal(42, crypted.Value);
        // Encrypted, the buffer does not hold the plain bytes of 42.
        Assert.NotEqual(42, BitConverter.ToInt32(crypted.Buffer, 0));

        DelegateFloatCryptoProperty plain = new DelegateFloatCryptoProperty(false);
        plain.Value = 2.5f;
        Assert.Equal(2.5f, BitConverter.ToSingle(plain.Buffer, 0));

        DelegateIntCryptoProperty copy = new DelegateIntCryptoProperty(true);
        copy.BufferBase64 = crypted.BufferBase64;
        // A second encrypted instance decodes the first one's Base64 buffer, so both instances use
        // the same key.
        Assert.Equal(42, copy.Value);

        List<int> seen = new List<int>();
        ValueCallback<int> callback = value => seen.Add(value);
        crypted.AddCallback(callback);
        crypted.Value = 7;
        crypted.IsSendMessageToObserver = false;
        crypted.Value = 8;
        crypted.IsSendMessageToObserver = true;
        crypted.RemoveCallback(callback);
        crypted.Value = 9;
        // AddCallback reports the current 42 at once. The callback then sees 7, but not 8 while
        // messages are off, and not 9 after it is removed.
        Assert.Equal(new[] { 42, 7 }, seen);
    }

    [Fact]
    public void DelegateProperty_CallsBackOnEverySetButNullOverNull()
    {
        DelegateProperty<string> property = new DelegateProperty<string>();
        List<string> seen = new List<string>();
        property.AddCallback(value => seen.Add(value));
        property.Value = "a";
        property.Value = "a";
        property.Value = null;
        property.Value = null;
        // AddCallback first reports the initial null. Setting "a" twice calls back both times, and
        // only a null set over null is skipped.
        Assert.Equal(new[] { null, "a", "a", null }, seen);
    }
}
