/*
 * Draws a debug window with Unity's immediate-mode GUI while the component is enabled, laid out
 * for a 960x640 virtual screen and scaled to the real one. Start locates the Main and GamePlay
 * components by object name, and OnGUI draws nothing until both are set. WindowFunction draws a
 * toolbar whose selected index picks one of four tabs. The Stage tab edits the saved stage and
 * reloads, spawns a chosen monster kind and pauses waves. The Player tab shows stats and item
 * lists and equips the selected item. Selections persist between frames in fields, with "None"
 * meaning nothing is selected.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Development모드에서 디버깅을 위한 Window
/// 1. Stage 레벨을 바꾸고, Reload를 통해, 클리어를 하면 다음 레벨로 넘어갈 수 있음.
/// 2. Stage의 Wave를 Pause할 수 있고, 현재 남은 몬스터 수를 출력, Monster를 추가로 생성할 수 있다.
/// </summary>
public class DevelopmentWindow : MonoBehaviour
{
    public Main m_main;
    public GamePlay m_gamePlay;
    public GUISkin m_stageScreenSkin;	// Stage Screen Skin
    public GUISkin m_playerScreenSkin;

    /// <summary>
    /// Window position and size in the 960x640 virtual space; Awake sets it and GUI.Window feeds it
    /// back each frame.
    /// </summary>
    public Rect m_debugWindowRect;
    /// <summary>
    /// Float because a slider drives it. It is truncated to an int wherever a stage number is shown
    /// or saved.
    /// </summary>
    public float m_debugStageNumber;

    /// <summary>
    /// Index into m_toolbarList, so 0-3 map to the Stage, Player, Monster and Log tabs in the order
    /// Awake adds them.
    /// </summary>
    int m_toolbarIndex;
    List<string> m_toolbarList = new List<string>();
    string m_selectedMonsterKind;
    string m_selectedItem;
    bool m_isPauseWave;

    /// <summary>
    /// Scroll offsets are kept across frames so each list stays where the user scrolled it.
    /// </summary>
    Vector2 m_scrollViewMonsterKind = Vector2.zero;
    Vector2 m_scrollViewEquipedItem = Vector2.zero;
    Vector2 m_scrollViewItem = Vector2.zero;
    Vector2 m_scrollViewInventory = Vector2.zero;

    bool m_isInvincible = false;

    /// <summary>
    /// GameObject.Find returns null when no object has that name, and GetComponent then throws
    /// NullReferenceException. Both objects must therefore exist by Start.
    /// </summary>
    public void ConnectDevelopementWindow()
    {
        GameObject mainObj = GameObject.Find("GameApplication");
        m_main = mainObj.GetComponent<Main>();
        GameObject gamePlayObj = GameObject.Find("GamePlay");
        m_gamePlay = gamePlayObj.GetComponent<GamePlay>();
    }

    public void Awake()
    {        
        m_debugWindowRect = new Rect(0, 0, 960, 640);        
        m_toolbarList.Add("Stage");
        m_toolbarList.Add("Player");
        m_toolbarList.Add("Monster");
        m_toolbarList.Add("Log");

    }


    public void Start()
    {
        ConnectDevelopementWindow();
        // Reads m_main right away to start the slider at the saved stage, so the lookup above must
        // have succeeded.
        m_debugStageNumber = m_main.SaveProperty.Stage.Value; 
        m_selectedMonsterKind = "None";
        m_selectedItem = "None";
    }

    void OnGUI()
    {
        if (null == m_main || null == m_gamePlay) return;

        // Scales every GUI coordinate by screen size over 960x640. For example, on a 1920x1280
        // screen a 100-unit-wide button is drawn 200 pixels wide.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
                                new Vector3(Screen.width / 960.0f, Screen.height / 640.0f, 1));

        // Storing the returned rect keeps the window's position across frames.
        m_debugWindowRect = GUI.Window(0, m_debugWindowRect, WindowFunction, "Debug Window");
    }

    void WindowFunction(int id)
    {
        // window content
        Rect windowOffset = new Rect(10, 10, 900, 600);
        GUI.BeginGroup(windowOffset);

        // The skin is swapped in for this one control, then reset to null, which restores Unity's
        // default skin for the controls that follow.
        GUI.skin = m_stageScreenSkin;
        m_toolbarIndex = GUI.Toolbar(new Rect(0, 20, 900, 60), m_toolbarIndex, m_toolbarList.ToArray());
        GUI.skin = null;

        // The Stage and Player methods open and close their own nested group, so the EndGroup
        // below still matches this BeginGroup.
        switch (m_toolbarIndex)
        {
            case 0: // 스테이지
                DisplayStageInfo();
                break;
            case 1: // 플레이어
                DisplayPlayerInfo();
                break;
            case 2: // 몬스터
                DisplayMonsterInfo();
                break;
            case 3: // 로그
                DisplayLog();
                break;
        }

        GUI.EndGroup();

        // 항상 화면에 떠있는 Button
        GUI.skin = m_stageScreenSkin;
        // Drawn after EndGroup, so these coordinates are relative to the window rather than the
        // content group. Disabling the component stops OnGUI until ToggleDevelopmentWindow enables
        // it again.
        if (GUI.Button(new Rect(770f, 550f, 150f, 45f), "Close"))
        {
            enabled = false;
        }
        GUI.skin = null;
    }

    private void DisplayStageInfo()
    {
        // GUI로 Stage 정보를 출력

        GUI.skin = m_stageScreenSkin;

        Rect windowOffset = new Rect(10, 20, 900, 600);
        GUI.BeginGroup(windowOffset);
        
        float currentPositionY = 85;
        string debugString = string.Format("CurrentStage : ");
        GUI.Label(new Rect(10f, currentPositionY, 200f, 45f), debugString);
        // The slider runs from 1 to the number of stage rows. The int cast truncates, so a slider
        // value of 3.7 is shown and applied as 3.
        m_debugStageNumber = GUI.HorizontalSlider(new Rect(260f, currentPositionY+5f, 200f, 55f), m_debugStageNumber, 1.0f, Table<StageProperty>.Count);
        int intControllerValue = (int)m_debugStageNumber;
        GUI.Label(new Rect(470f, currentPositionY, 50f, 45f), intControllerValue.ToString());
        if (GUI.Button(new Rect(515f, currentPositionY - 5, 100f, 40f), "Up"))
        {
            m_debugStageNumber++;
            m_debugStageNumber = Mathf.Clamp(m_debugStageNumber, 1.0f, 100.0f);
        }

        if (GUI.Button(new Rect(625f, currentPositionY - 5, 120f, 40f), "Down"))
        {
            m_debugStageNumber--;
            m_debugStageNumber = Mathf.Clamp(m_debugStageNumber, 1.0f, 100.0f);
        }
        
        if (GUI.Button(new Rect(755f, currentPositionY- 5, 130f, 40f), "Apply"))
        {
            m_main.SaveProperty.Stage.Value = (int)m_debugStageNumber;
            m_main.GoToGameReload();
            // Closes the group and returns at once because the reload may destroy the objects this
            // method still uses.
            GUI.EndGroup();
            return;			// "Goto" 함수 호출 이후에는 모든 인스턴스가 소실될 수 있으므로 곧바로 Return
        }

        currentPositionY += 40;

        // 총 Wave와 현재 Wave 출력
        debugString = string.Format("TotalWave : {0}   CurrentWave : {1}", m_gamePlay.m_stageManager.Property.GetWaveCount(), m_gamePlay.m_stageManager.NextWave - 1);
        GUI.Label(new Rect(10f, currentPositionY, 500f, 45f), debugString);
        currentPositionY += 50;

        // 몬스터 종류 출력
        GUI.Label(new Rect(40f, currentPositionY, 200f, 45f), "Monster Kind");
        currentPositionY += 35;

        m_scrollViewMonsterKind = GUI.BeginScrollView(new Rect(10, currentPositionY, 200, 300), m_scrollViewMonsterKind, new Rect(0, 0, 150, 500));
        List<string> monsterKindList = new List<string>();
        // The list is rebuilt on every GUI pass from the current stage's properties. The boss name
        // is appended after the others, so its button comes last.
        m_gamePlay.m_stageManager.Property.GetMonsterKindListNotDuplicate(ref monsterKindList);
        monsterKindList.Add(m_gamePlay.m_stageManager.Property.Boss);

        for (int i = 0; i < monsterKindList.Count; ++i)
        {
            if (GUI.Button(new Rect(10, 0 + i * 40, 170f, 40f), monsterKindList[i]))
            {
                // 제너레이트할 몬스터 종류 저장
                m_selectedMonsterKind = monsterKindList[i];                
            }
        }

        GUI.EndScrollView();

        GUI.Label(new Rect(240f, currentPositionY, 100f, 45f), "Selected Monster Kind : " + m_selectedMonsterKind);
        currentPositionY += 45;

        // Generate Monster 버튼 제작
        if (GUI.Button(new Rect(240f, currentPositionY, 200f, 45f), "Generate"))
        {
            // OutOfRange에서 랜덤으로 생성하도록 설정            
            m_gamePlay.m_stageManager.SpawnMonster(m_selectedMonsterKind, m_gamePlay.Player.ZoneManager.GetRandomPositionOutOfSight());
        }

        currentPositionY += 65;

        // Pause Wave 버튼 제작
        m_isPauseWave = GUI.Toggle(new Rect(240f, currentPositionY, 250f, 45f), m_isPauseWave, "Pause Wave");
        // Written on every GUI pass while the Stage tab is open, so this toggle overrides any
        // other setting of IsPauseWave during that time.
        m_gamePlay.m_stageManager.IsPauseWave = m_isPauseWave;
        currentPositionY += 45;        

        GUI.EndGroup();
        GUI.skin = null;
    }

    private void DisplayPlayerInfo()
    {
        GUI.skin = m_playerScreenSkin;

        // window content
        Rect windowOffset = new Rect(10, 20, 900, 600);
        GUI.BeginGroup(windowOffset);

        float currentPositionY = 85;

        Character player = m_gamePlay.Player;

        // 캐릭터 기본 정보 출력
        string debugString = string.Format("{0} AtkPwr : {1} DefRatio : {2} SpdX : {3} SpdZ : {4} MinAtkRng : {5} MaxAtkRng : {6}", player.Property.Name, player.AttackPower.Value,
            player.DefenceRatio.Value, player.Speed.Value.x, player.Speed.Value.z, player.WeaponTypeProperty.MinAttackRange, player.WeaponTypeProperty.MaxAttackRange);
        GUI.Label(new Rect(10f, currentPositionY, 880f, 45f), debugString);

        currentPositionY = 115;
        // InventorItemList
        GUI.Label(new Rect(40f, currentPositionY, 200f, 45f), "Inventory");        
        currentPositionY += 30;

        m_scrollViewInventory = GUI.BeginScrollView(new Rect(10, currentPositionY, 200, 300), m_scrollViewInventory, new Rect(0, 0, 150, 500));
        
        int itemIndex = 0;
        // WeaponsInSlot holds item IDs, and each one is looked up in the item table to get its
        // display name.
        foreach (DelegateIntCryptoProperty weaponIDInSlot in player.SaveProperty.WeaponsInSlot)
        {
            ItemProperty item = Table<ItemProperty>.GetProperty(weaponIDInSlot.Value);
            
            if (GUI.Button(new Rect(10, 0 + itemIndex * 35, 170f, 40f), item.Name))
            {                
                m_selectedItem = item.Name;
            }

            itemIndex++;
        }

        GUI.EndScrollView();

        // EquipedItemList        
        currentPositionY = 115;
        GUI.Label(new Rect(250f, currentPositionY, 200f, 45f), "EquipedItem");
        currentPositionY += 30;
        m_scrollViewEquipedItem = GUI.BeginScrollView(new Rect(220, currentPositionY, 200, 300), m_scrollViewEquipedItem, new Rect(0, 0, 150, 500));
        itemIndex = 0;
        // Empty slots are skipped without advancing itemIndex, so the equipped items stack with no
        // gaps.
        foreach (EquipSlot slot in player.m_equipSlots)
        {
            if (null == slot.item) continue;
            if (GUI.Button(new Rect(10, 0 + itemIndex * 35, 170f, 40f), slot.item.Property.Name))
            {                
                m_selectedItem = slot.item.Property.Name;
            }

            itemIndex++;
        }

        GUI.EndScrollView();

        // ItemList
        currentPositionY = 115;
        GUI.Label(new Rect(460f, currentPositionY, 200f, 45f), "ItemList");        
        currentPositionY += 30;
        
        // The content area is 3000 units tall, room for about 85 buttons at 35-unit spacing.
        m_scrollViewItem = GUI.BeginScrollView(new Rect(430, currentPositionY, 200, 300), m_scrollViewItem, new Rect(0, 0, 150, 3000));

        ItemProperty[] itemList = Table<ItemProperty>.DataList;
        for (int i = 0; i < itemList.Length; ++i)
        {
            if (GUI.Button(new Rect(10, 0 + i * 35, 170f, 40f), itemList[i].Name))
			{
				m_selectedItem = itemList[i].Name;
			}
        }

        GUI.EndScrollView();

        if (GUI.Button(new Rect(740f, currentPositionY, 100f, 100f), "Equip"))
        {
            if ("None" != m_selectedItem)
            {
                // Items are looked up by display name, so the name picked in any of the three
                // lists must match an item table row.
                ItemProperty item = Table<ItemProperty>.GetProperty(m_selectedItem);
                
                // Weapons are added to the slot and owned lists by ID. Any other type is generated
                // as an item object, and combat stats are then recalculated.
                if (item.ItemType == ItemType.Weapon)
                {
                    player.SaveProperty.AddWeaponInSlotByID(item.ID);
                    player.SaveProperty.AddOwnedItemByID(item.ID);                    
                }
                else
                {
                    Item[] items = GameObjectGenerator.Instance.GenerateItem(m_selectedItem);
                    
                    player.RecalulcateCombatProperty();
                }
            }
        }

        // The previous value is compared with the toggle's result, so SetInvincible runs only when
        // the user changes it, not every frame.
        bool bCurrent = m_isInvincible;
        m_isInvincible = GUI.Toggle(new Rect(700f, currentPositionY + 150f, 200f, 30f), m_isInvincible, "Is Invincible");
        if (bCurrent != m_isInvincible)
        {
            player.SetInvincible(m_isInvincible);
        }

        // 선택된 아이템 정보 출력
        currentPositionY = 455;
        GUI.Label(new Rect(10f, currentPositionY, 200f, 45f), "Selected ItemInfo");

        // Shown only after an item has been picked, and each GUI pass looks the item up again by
        // name.
        if ("None" != m_selectedItem)
        {
            currentPositionY += 30;
            ItemProperty item = Table<ItemProperty>.GetProperty(m_selectedItem);
            string strItem = string.Format("ID : {0} Name : {1} Type : {2} Kind : {3} EquipSlt : {4}", item.ID, item.Name, item.ItemType, item.Kind, item.EquipSlot);
            GUI.Label(new Rect(10f, currentPositionY, 850f, 45f), strItem);
            currentPositionY += 35;
            
            strItem = string.Format("IsPaid : {0} Price : {1} AtkRatio : {2} DefRatio: {3} CrtRatio : {4} CubicPrice: {5}", item.PriceOfCubic, item.Price,
                item.AttackRatio, item.DefenceRatio, item.CriticalRatio, item.Pair);
            GUI.Label(new Rect(10f, currentPositionY, 850f, 45f), strItem);
        }

        GUI.EndGroup();
        GUI.skin = null;
    }

    private void DisplayMonsterInfo()
    {

    }

    private void DisplayLog()
    {

    }

    /// <summary>
    /// Flipping enabled turns the whole window on or off, since Unity calls OnGUI only on enabled
    /// components.
    /// </summary>
    public void ToggleDevelopmentWindow()
    {
        enabled = !enabled;         // toggle 
    }
}
