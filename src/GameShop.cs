/*
 * Drives the shop screen. Awake makes sure a Main with a loaded save exists, hands it to the item
 * list, inventory and weapon slot, and spawns a preview knight from the save whose values feed the
 * HUD through callbacks. A purchase runs through steps: a request opens a confirmation box whose
 * OK button calls Buy with the item. Buy checks gold or cubic and hands off to BuyEquipItem or
 * BuyConsumeItem, both of which change SaveProperty and save. Each request refuses to open a
 * second box of its own kind, and Update keeps the buy button in step with the page shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameShop : MonoBehaviour
{
    public GameObject m_gameApplication;
    public Main m_main;

    // SellItemListPage
    public SellItemList m_sellItemList;

    // Shop tab
    public RadioButton m_shopTab;

    // Inventory Page
    public Inventory m_inventory;
    public RadioButton m_inventoryTab;

    // Weapon Slot
    public WeaponSlot m_weaponSlot;

    // Gold Text
    public TextBox m_goldText;

    // Cubic
    public TextBox m_cubicText;

    // HUDGauge
    public Gauge m_hudHPGauge;
    public FlatGauge m_skillPointGauge;

    // Bot button
    public Button m_buyButton;

    public Character m_previewCharacter;
    public GameObject m_previewPosition;

    public CameraScroll3D m_cameraScroll;

    private GameObject m_buyMessageBox;
    private GameObject m_cubicMessageBox;
    private GameObject m_unlockWeaponSlotMessageBox;
    /// <summary>
    /// This field holds whichever "not enough" box is open, the gold one or the cubic one, because
    /// Buy and UnlockWeaponSlot both store the gold box here.
    /// </summary>
    private GameObject m_notEnoughCubicMessageBox;

    private void ConnectHUD()
    {
        // Gold and Cubic update their text, and HP and MaxHP drive the gauge, whenever those
        // values change. MaxSP feeds both the gauge maximum and its current point, so the SP gauge
        // always shows full.
        m_main.SaveProperty.Gold.AddCallback(m_goldText.SetTextByInt);
        m_previewCharacter.SaveProperty.HP.AddCallback(m_hudHPGauge.SetValue);
        m_previewCharacter.MaxHP.AddCallback(m_hudHPGauge.SetMaxValue);
        m_main.SaveProperty.MaxSP.AddCallback(m_skillPointGauge.SetMaxPoint);
        m_main.SaveProperty.MaxSP.AddCallback(m_skillPointGauge.SetPoint);
        m_main.SaveProperty.Cubic.AddCallback(m_cubicText.SetTextByInt);

        m_cameraScroll.Target = m_previewCharacter.CharacterBase.transform;
    }

    public void Awake()
    {
        // Same setup as the other scenes: when started directly, GameApplication is created, put
        // into the shop state and loaded.
        m_gameApplication = GameObject.Find("GameApplication");
        if (null == m_gameApplication) {
            GameObject original = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/GameApplication/GameApplication");
            m_gameApplication = Object.Instantiate(original) as GameObject;
            m_gameApplication.name = original.name;
            m_gameApplication.SendMessage("RegisterGameState");
            m_gameApplication.SendMessage("GoToGameShop");
            m_main = m_gameApplication.GetComponent<Main>();
            m_main.Load();
        }
        else {
            m_main = m_gameApplication.GetComponent<Main>();
        }

        m_sellItemList.Main = m_main;
        m_sellItemList.GameShop = this;

        m_inventory.Main = m_main;

        m_weaponSlot.Main = m_main;

        // The preview knight is built from the save, so it shows the saved equipment.
        // PositionLimiter is turned off so it does not act on a character placed at the preview
        // spot.
        Character character = GameObjectGenerator.Instance.GenerateCharacter("Knight");

        SaveProperty save = m_main.SaveProperty;

        character.Initialize(save, "User", LayerMask.NameToLayer("Friendly"));

        character.transform.position = m_previewPosition.transform.position;
        character.GetComponent<PositionLimiter>().enabled = false;
        m_previewCharacter = character;
        m_sellItemList.Player = m_previewCharacter;
        m_inventory.Player = m_previewCharacter;
        m_weaponSlot.Player = m_previewCharacter;

        ConnectHUD();
    }

    public void RotatePreview(ReactionParameter parameter)
    {
        if (null == m_previewCharacter) {
            return;
        }
        if (parameter.delta.x == 0) {
            return;
        }
        // The horizontal drag is negated and used as degrees around the character's own up axis.
        // For example, delta.x 10 turns it by -10°.
        float angle = -parameter.delta.x;
        m_previewCharacter.transform.RotateAround(m_previewCharacter.transform.position, m_previewCharacter.transform.up, angle);
    }

    public void ShowInventory()
    {
        Debug.Log("Show Inventory");
        m_inventory.LoseAllFocus();
        m_inventory.ShowCurrentPage();
        m_sellItemList.HideCurrentPage();

        // Refresh equip
        m_previewCharacter.EquipItem(m_main.SaveProperty.Helmet.Value);
        m_previewCharacter.EquipItem(m_main.SaveProperty.Chest.Value);

        m_previewCharacter.DetachWeapon();
        m_previewCharacter.EquipItem(m_main.SaveProperty.WeaponsInSlot[0].Value);

        State idleState = m_previewCharacter.StateManager.GetState(StateGroupType.Character, StateType.Idle);
        idleState.Reset();
    }
    public void ShowShop()
    {
        m_inventory.HideCurrentPage();
        m_sellItemList.ShowCurrentPage();
        // The buy button only comes back when the list has a focused item; Update also manages it
        // every frame.
        if (m_sellItemList.IsFocused()) {
            m_buyButton.Enable();
        }
    }

    private void OpenBuyMessageBox(ItemProperty itemProperty)
    {
        GameObject prefabOriginal = ResourceManager.Instance.RetrieveUI("ItemBuyMessageBox");
        m_buyMessageBox = Object.Instantiate(prefabOriginal) as GameObject;
        m_buyMessageBox.transform.parent = m_sellItemList.transform.parent;

        BuyMessageBox buyMessageBox = m_buyMessageBox.GetComponent<BuyMessageBox>();

        buyMessageBox.TitleMessage1.SetText("Do you want to buy ?");

        int row = 0;
        // For equipment, stats are summed over every item that shares the Pair when GetPairItem
        // returns a list, else taken from the item alone. Rows fill in order and only for nonzero
        // totals. For example, two pair items with HPRatio 0.1 and 0.05 give row 0 "HP : Increase
        // 15%".
        if (itemProperty.ItemType != ItemType.Consume) {
            List<ItemProperty> items = ItemTable.GetPairItem(itemProperty.Pair);

            float incHP = 0;
            float incAtkPower = 0;
            float incDef = 0;
            float incCri = 0;

            if (null != items) {
                foreach (ItemProperty item in items) {
                    incHP += item.HPRatio;
                    incAtkPower += item.AttackRatio;
                    incDef += item.DefenceRatio;
                    incCri += item.CriticalRatio;
                }
            }
            else {
                incHP += itemProperty.HPRatio;
                incAtkPower += itemProperty.AttackRatio;
                incDef += itemProperty.DefenceRatio;
                incCri += itemProperty.CriticalRatio;
            }

            if (incHP != 0) {
                buyMessageBox.SetText(row, string.Format("HP : Increase {0}%", incHP * 100.0f));
                row++;
            }

            if (incAtkPower != 0) {
                // Attack is shown as an absolute value: the ratio times the preview character's
                // AttackPower. For example, 0.2 × 50 shows 10.
                buyMessageBox.SetText(row, string.Format("AtkPower : {0}", incAtkPower * m_previewCharacter.Property.AttackPower));
                row++;
            }

            if (incDef != 0) {
                incDef *= 100.0f;
                buyMessageBox.SetText(row, string.Format("Defence : {0}%", incDef));
                row++;
            }

            if (incCri != 0) {
                incCri *= 100.0f;
                buyMessageBox.SetText(row, string.Format("Critical : {0}%", incCri));
                row++;
            }
        }
        else {
            // A consumable gets at most one HP or SP line on row 0. AcquireGold items write rows 0
            // and 1.
            if (itemProperty.HPRatio != 0) {
                buyMessageBox.SetText(row, string.Format("HP : {0}% Recovery", itemProperty.HPRatio * 100.0f));
            }
            else if (itemProperty.AdditionalSP != 0) {
                buyMessageBox.SetText(row, string.Format("SP : Increase {0} Point", itemProperty.AdditionalSP));
            }
            if (ItemKind.AcquireGold == itemProperty.Kind) {
                buyMessageBox.SetText(row, "Exchange to ");
                buyMessageBox.SetText(row + 1, string.Format("{0} Gold", itemProperty.Price));
            }
        }

        buyMessageBox.ItemIcon.Property = itemProperty;
        buyMessageBox.ItemIcon.SetIconImage();
        buyMessageBox.ItemIcon.SetLevel();
        buyMessageBox.ItemIcon.SetPrice();

        if (itemProperty.ItemType == ItemType.Weapon) {
            // The weapon kind's first two skill types are looked up at the item's level. A skill
            // that is not found leaves its icon untouched; items that are not weapons hide both
            // icons.
            WeaponTypeProperty wtp = Table<WeaponTypeProperty>.GetProperty (itemProperty.Kind.ToString());
            SkillType st = wtp.GetSkillType(0);
            SkillType st2 = wtp.GetSkillType(1);

            SkillProperty sp = SkillTable.GetSkill (st, itemProperty.Level);
            SkillProperty sp2 = SkillTable.GetSkill (st2, itemProperty.Level);
            if (sp != null) {
                Debug.Log ("Skill : " + sp.Name);
                buyMessageBox.SkillIcon1.Property = sp;
                buyMessageBox.SkillIcon1.SetLevel ();
                buyMessageBox.SkillIcon1.SetIconImage ();
            }

            if (sp2 != null) {
                Debug.Log ("Skill : " + sp2.Name);
                buyMessageBox.SkillIcon2.Property = sp2;
                buyMessageBox.SkillIcon2.SetLevel ();
                buyMessageBox.SkillIcon2.SetIconImage ();
            }
        }
        else {
            GameUtil.SetActiveGameObject(buyMessageBox.SkillIcon1.gameObject, false);
            GameUtil.SetActiveGameObject(buyMessageBox.SkillIcon2.gameObject, false);
        }

        // Buy reads the item back from parameter1 when OK is pressed.
        buyMessageBox.OKButton.Parameter.parameter1 = itemProperty;
        buyMessageBox.OKButton.Target = this;

        Debug.Log("Request Buy");
    }

    public void OpenCubicMessageBox()
    {
        if (null != m_cubicMessageBox) {
            return;
        }
        if (null != m_buyMessageBox) {
            Destroy(m_buyMessageBox);
        }
        if (null != m_unlockWeaponSlotMessageBox) {
            Destroy(m_unlockWeaponSlotMessageBox);
        }
        if (null != m_notEnoughCubicMessageBox) {
            Destroy(m_notEnoughCubicMessageBox);
        }
        Debug.Log("OpenCubic MessageBox()");
        // iPhone and other platforms use different prefabs. Unlike the buy box, this box is not
        // parented under the list.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameObject prefabCubicOriginal = ResourceManager.Instance.RetrieveUI("CubicMessageBox");
            m_cubicMessageBox = Object.Instantiate(prefabCubicOriginal) as GameObject;
        }else{
            GameObject prefabCubicOriginal = ResourceManager.Instance.RetrieveUI("CubicMessageBoxAndroid");
            m_cubicMessageBox = Object.Instantiate(prefabCubicOriginal) as GameObject;
        }
        CubicMessageBox cubicMessageBox = m_cubicMessageBox.GetComponent<CubicMessageBox>();

        cubicMessageBox.Target = this;
    }

    public void RequestBuy()
    {
        if (null != m_buyMessageBox) {
            return;
        }
        if (null != m_unlockWeaponSlotMessageBox) {
            Destroy(m_unlockWeaponSlotMessageBox);
        }
        if (null != m_cubicMessageBox) {
            Destroy(m_cubicMessageBox);
        }
        if (null != m_notEnoughCubicMessageBox) {
            Destroy(m_notEnoughCubicMessageBox);
        }

        // With no focused item nothing opens, and any other boxes have already been closed.
        ItemProperty focusedItem = m_sellItemList.GetFocusedItemProperty();
        if (null == focusedItem) {
            return;
        }

        OpenBuyMessageBox(focusedItem);
    }

    public void RequestBuy(ReactionParameter parameter)
    {
        if (null != m_buyMessageBox) {
            return;
        }
        // Unlike the parameterless overload, this one closes only the unlock box before opening.
        if (null != m_unlockWeaponSlotMessageBox) {
            Destroy(m_unlockWeaponSlotMessageBox);
        }

        ItemProperty buyItemProperty = parameter.parameter1 as ItemProperty;
        if (null == buyItemProperty) {
            return;
        }

        OpenBuyMessageBox(buyItemProperty);
    }

    public void Buy(ReactionParameter parameter)
    {
        Debug.Log("Buy");
        // The OK button's parent object is destroyed first, so the box closes even when the
        // purchase fails.
        Destroy(parameter.owner.transform.parent.gameObject);

        ItemProperty newItemProperty = parameter.parameter1 as ItemProperty;

        // Items with a PriceOfCubic above zero are paid in cubic, others in gold. When funds are
        // short, a message box appears and nothing is charged. For example, Gold 100 against Price
        // 150 stops here.
        if (newItemProperty.PriceOfCubic <= 0) {
            if (m_main.SaveProperty.Gold.Value < newItemProperty.Price) {
                GameObject prefabNotEnoughGoldMessageBox = ResourceManager.Instance.RetrieveUI("NotEnoughGoldMessageBox");
                m_notEnoughCubicMessageBox = Object.Instantiate(prefabNotEnoughGoldMessageBox) as GameObject;
                Debug.Log("Cannot Buy Item.");
                return;
            }
        } else {
            if (m_main.SaveProperty.Cubic.Value < newItemProperty.priceOfCubic) {
                GameObject prefabNotEnoughCubicMessageBox = ResourceManager.Instance.RetrieveUI("NotEnoughCubicMessageBox");
                m_notEnoughCubicMessageBox = Object.Instantiate(prefabNotEnoughCubicMessageBox) as GameObject;
                Debug.Log("Cannot Buy Item.");
                return;
            }
        }

        ItemProperty itemPropertyOriginal = Table<ItemProperty>.GetProperty(newItemProperty.ID);
        if (newItemProperty.ItemType != ItemType.Consume) {
            BuyEquipItem(newItemProperty);
        } else {
            BuyConsumeItem(newItemProperty);
        }
    }

    /// <summary>
    /// 소모성 아이템이 아닌 경우 구매
    /// </summary>
    /// <param name="buyItemProperty">Item property.</param>
    private void BuyEquipItem(ItemProperty buyItemProperty)
    {
        // After charging, the list entry moves up to the same type and kind one level higher. For
        // example, level 3 looks up level 4; with no next level the icon is disabled and focus is
        // cleared.
        if (buyItemProperty.PriceOfCubic <= 0) {
            m_main.SaveProperty.Gold.Value -= buyItemProperty.Price;
        } else {
            m_main.SaveProperty.Cubic.Value -= buyItemProperty.PriceOfCubic;
        }

        ItemProperty nextProperty = ItemTable.GetProperty(buyItemProperty.ItemType, buyItemProperty.Kind, (buyItemProperty.Level + 1));

        if (null != nextProperty) {
            Debug.Log("Next Item : " + nextProperty.ID);
            m_sellItemList.ReplaceItemProperty(buyItemProperty.ID, nextProperty);
        } else {
            m_sellItemList.DisableIcon(buyItemProperty.ID);
            m_sellItemList.LoseAllFocus();
        }

        // The item is added to the inventory page and to the owned items, and saved before the
        // view switches to the inventory tab focused on it. The Idle state is reset so the preview
        // replays it.
        m_inventory.AddSlot(buyItemProperty);

        m_main.SaveProperty.AddOwnedItemByID(buyItemProperty.ID);
        m_main.Save();

        // Apply Preview
        State state = m_previewCharacter.StateManager.GetState(StateGroupType.Character, StateType.Idle);
        state.Reset();
        state.EnableState();

        m_inventoryTab.SetFocus(true);
        m_inventory.SetPageByItemID(buyItemProperty.ID);
        m_inventory.SetFocus(buyItemProperty.ID);
    }

    private void BuyConsumeItem(ItemProperty buyItemProperty)
    {
        // AcquireGold turns PriceOfCubic cubic into Price gold. Every other consumable costs gold.
        if (ItemKind.AcquireGold == buyItemProperty.Kind) {
            m_main.SaveProperty.Cubic.Value -= buyItemProperty.PriceOfCubic;
            m_main.SaveProperty.Gold.Value += buyItemProperty.Price;
        } else {
            m_main.SaveProperty.Gold.Value -= buyItemProperty.Price;
            if (buyItemProperty.AdditionalSP > 0) {
                m_main.SaveProperty.MaxSP.Value += buyItemProperty.AdditionalSP;

                // The SP item is disabled once MaxSP equals exactly 25.
                if (m_main.SaveProperty.MaxSP.Value == 25) {
                    m_sellItemList.DisableIcon(buyItemProperty.ID);
                    m_sellItemList.LoseAllFocus();
                }
            }
            else if (buyItemProperty.HPRatio > 0) {
                // Healing is a share of MaxHP, capped at MaxHP. For example, MaxHP 200, HP 150 and
                // ratio 0.5 give min(200, 250) = 200, which also disables the item.
                float hpAfterPiece = Mathf.Min(m_previewCharacter.MaxHP.Value, m_main.SaveProperty.HP.Value + (m_previewCharacter.MaxHP.Value * buyItemProperty.HPRatio));
                
                m_main.SaveProperty.HP.Value = (hpAfterPiece);

                if (m_main.SaveProperty.HP.Value == m_previewCharacter.MaxHP.Value) {
                    m_sellItemList.DisableIcon(buyItemProperty.ID);
                    m_sellItemList.LoseAllFocus();
                }
            }
        }
        m_main.Save();
    }

    public void RequestUnlockWeaponSlot()
    {
        if (null != m_unlockWeaponSlotMessageBox) {
            return;
        }
        if (null != m_buyMessageBox) {
            Destroy(m_buyMessageBox);
        }
        if (null != m_cubicMessageBox) {
            Destroy(m_cubicMessageBox);
        }
        if (null != m_notEnoughCubicMessageBox) {
            Destroy(m_notEnoughCubicMessageBox);
        }

        GameObject prefabOriginal = ResourceManager.Instance.RetrieveUI("UnlockWeaponSlotMessageBox");
        m_unlockWeaponSlotMessageBox = Object.Instantiate(prefabOriginal) as GameObject;

        UnLockWeaponslotMessageBox messageBox = m_unlockWeaponSlotMessageBox.GetComponent<UnLockWeaponslotMessageBox>();

        m_unlockWeaponSlotMessageBox.transform.parent = m_sellItemList.transform.parent;

        messageBox.OKButton.Target = this;
        // The box passes itself as parameter1, so UnlockWeaponSlot can destroy it. The price shown
        // comes from the ExpandWeaponSlot table entry.
        messageBox.OKButton.Parameter.parameter1 = m_unlockWeaponSlotMessageBox;

        messageBox.TitleMessage1.SetText("Do you want to unlock");
        messageBox.TitleMessage2.SetText("weapon slot ?");

        messageBox.Price = Table<ItemProperty>.GetProperty("ExpandWeaponSlot").Price;

        Debug.Log("Request Unlock WeaponSlot()");
    }

    public void UnlockWeaponSlot(ReactionParameter parameter)
    {
        GameObject messageBox = parameter.parameter1 as GameObject;
        // The box closes before any check. At 4 slots nothing more happens, and the unlock is paid
        // in gold only.
        Destroy(messageBox);
        if (m_main.SaveProperty.WeaponSlotCount.Value == 4) {
            return;
        }
        ItemProperty expandWeaponSlotItemPorperty = Table<ItemProperty>.GetProperty("ExpandWeaponSlot");

        if (m_main.SaveProperty.Gold.Value < expandWeaponSlotItemPorperty.Price) {
            GameObject prefabNotEnoughGoldMessageBox = ResourceManager.Instance.RetrieveUI("NotEnoughGoldMessageBox");
            m_notEnoughCubicMessageBox = Object.Instantiate(prefabNotEnoughGoldMessageBox) as GameObject;
            return;
        }

        m_main.SaveProperty.Gold.Value -= expandWeaponSlotItemPorperty.Price;
        m_main.SaveProperty.WeaponSlotCount.Value += 1;
        m_main.Save();
        // The slot view is reset after the count is saved, so it shows the new slot.
        m_weaponSlot.ResetSlot();
    }

    public void EquipArmor(ReactionParameter reactionParameter)
    {
        // Equipping works only while the inventory page is shown, and only armor is accepted. The
        // save is updated only for the Helmet and Chest kinds.
        if (false == m_inventory.IsShow) {
            return;
        }

        ItemProperty itemProperty = reactionParameter.parameter1 as ItemProperty;
        if (null == itemProperty) {
            return;
        }
        if (ItemType.Armor != itemProperty.ItemType) {
            return;
        }
        if (ItemKind.Helmet == itemProperty.Kind) {
            m_main.SaveProperty.Helmet.Value = itemProperty.ID;
        } else if (ItemKind.Chest == itemProperty.Kind) {
            m_main.SaveProperty.Chest.Value = itemProperty.ID;
        }

		float maxHP = m_previewCharacter.MaxHP.Value;
		float oldHP = m_previewCharacter.HP.Value;
		// The HP fraction is kept across the change in MaxHP. For example, 80/100 with a new MaxHP
		// of 120 becomes 96.
		float hpRatio = oldHP / maxHP;

		m_previewCharacter.EquipItem (itemProperty.ID);
		m_previewCharacter.RecalulcateCombatProperty ();
		m_previewCharacter.HP.Value = m_previewCharacter.MaxHP.Value * hpRatio;

		m_main.Save();
	}

	public void CloseCubicMessageBox()
    {
        // After Destroy, Unity's null comparison treats the field as null, so the other boxes'
        // guards let this box open again.
        if (null == m_cubicMessageBox) {
            return;
        }
        Destroy(m_cubicMessageBox);
    }

    public void GoToLobby()
    {
        if (null == m_main) {
            return;
        }
        m_main.GoToGameLobby();
    }

    public void Update()
    {
        // Each frame: while the inventory is shown, any buy box is closed and the button disabled.
        // In the shop, the button is enabled only with a focused item and no buy box open.
        if (m_inventory.IsShow) {
            if (null != m_buyMessageBox) {
                Destroy(m_buyMessageBox);
				m_buyMessageBox = null;
            }
            m_buyButton.Disable();
        } else if (m_sellItemList.IsShow) {
            if (null == m_sellItemList.GetFocusedItemProperty()) {
                m_buyButton.Disable();
            } else if (null == m_buyMessageBox) {
                m_buyButton.Enable();
            } else {
                m_buyButton.Disable();
            }
        }
    }
}
