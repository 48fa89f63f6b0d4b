using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop screen, built as its scene would on the loaded save: buying, consumables,
/// armour, inventory paging, weapon slots, slot unlocking and the message boxes.
/// </summary>
public class ShopTests : GameTest
{
	GameShop m_shop;
	Main m_main;

	static T Panel<T>(string name, int column, int row) where T : ItemSlot
	{
		T panel = Make<T>(name);
		Set(panel, "m_column", column);
		Set(panel, "m_row", row);
		Button previous = Make<Button>(name + "Previous");
		Button next = Make<Button>(name + "Next");
		previous.m_target = next.m_target = panel;
		previous.m_action = "PreviousPage";
		next.m_action = "NextPage";
		Set(panel, "m_previousButton", previous);
		Set(panel, "m_nextButton", next);
		return panel;
	}

	/// <summary>The shop scene's objects and their inspector fields, each panel its own root as the drag rules expect.</summary>
	void BuildScene()
	{
		GameObject root = new GameObject("GameShop");
		root.active = false;
		m_shop = root.AddComponent<GameShop>();
		m_shop.m_sellItemList = Panel<SellItemList>("SellItemList", 4, 2);
		m_shop.m_inventory = Panel<Inventory>("Inventory", 4, 1);
		Set(m_shop.m_inventory, "m_armorEffect", new GameObject("ArmorEffect"));
		Set(m_shop.m_inventory, "m_weaponSlotEffect", new GameObject("WeaponSlotEffect"));
		m_shop.m_weaponSlot = Panel<WeaponSlot>("WeaponSlot", 4, 1);
		for (int i = 0; i < 4; ++i)
		{
			m_shop.m_weaponSlot.m_lockSlot.Add(new GameObject("Lock" + i));
			// A free slot's mark takes the weapon dropped on it.
			RadioButton mark = DropPlace("Empty" + i, m_shop.m_weaponSlot, "FillItem");
			mark.transform.parent = m_shop.m_weaponSlot.transform;
			m_shop.m_weaponSlot.m_emptySlot.Add(mark.gameObject);
		}
		DropPlace("ArmorDrop", m_shop, "EquipArmor");
		m_shop.m_shopTab = Make<RadioButton>("ShopTab");
		m_shop.m_inventoryTab = Make<RadioButton>("InventoryTab");
		m_shop.m_shopTab.m_target = m_shop.m_inventoryTab.m_target = m_shop;
		m_shop.m_shopTab.m_action = "ShowShop";
		m_shop.m_inventoryTab.m_action = "ShowInventory";
		m_shop.m_shopTab.m_group = m_shop.m_inventoryTab.m_group = new List<RadioButton> { m_shop.m_shopTab, m_shop.m_inventoryTab };
		m_shop.m_goldText = Make<TextBox>("Gold");
		m_shop.m_cubicText = Make<TextBox>("Cubic");
		m_shop.m_hudHPGauge = Make<Gauge>("HP");
		m_shop.m_hudHPGauge.m_bar = new GameObject("Bar");
		m_shop.m_skillPointGauge = Make<FlatGauge>("SP");
		m_shop.m_buyButton = Make<Button>("BuyButton");
		m_shop.m_buyButton.m_target = m_shop;
		m_shop.m_buyButton.m_action = "RequestBuy";
		m_shop.m_buyButton.m_sendParameter = false;
		m_shop.m_previewPosition = new GameObject("PreviewPosition");
		m_shop.m_previewPosition.transform.position = new Vector3(100, 0, 0);
		m_shop.m_cameraScroll = Make<CameraScroll3D>("Camera");
		root.active = true;
	}

	/// <summary>A control that sends its drag-in action to the target when a drag is released on it.</summary>
	static RadioButton DropPlace(string name, MonoBehaviour target, string action)
	{
		RadioButton place = Make<RadioButton>(name);
		place.m_option = TouchableOption.DragIn;
		place.m_dragInTarget = target;
		place.m_dragInAction = action;
		return place;
	}

	/// <summary>Starts the game, lets the test change the loaded save, then goes to the shop.</summary>
	void OpenShop(Action<SaveProperty> edit = null)
	{
		m_main = StartGame();
		if (null != edit) edit(m_main.SaveProperty);
		Host.LevelLoader = level => { if ("GameShop" == level) BuildScene(); };
		m_main.GoToGameShop();
		Host.Run(0.1f);
	}

	static ItemIcon[] Icons(ItemSlot slot)
	{
		return slot.GetComponentsInChildren<ItemIcon>(true);
	}

	static ItemIcon Icon(ItemSlot slot, int itemID)
	{
		return Icons(slot).First(icon => icon.Property.ID == itemID);
	}

	/// <summary>A touch released on a control (or dragged from one and released on another, or on nothing).</summary>
	static void Release(Touchable from, Touchable on)
	{
		from.TouchEnd(new TouchResult { m_beganTouchable = from, m_endedTouchable = on });
		Host.Step();
	}

	static void Click(Vector3 position)
	{
		Host.SetMouse(position, true);
		Host.Step();
		Host.SetMouse(position, false);
		Host.Step();
	}

	static void NextPage(ItemSlot slot)
	{
		Button next = GameObject.Find(slot.name + "Next").GetComponent<Button>();
		Release(next, next);
	}

	static T Box<T>(string name) where T : Component
	{
		GameObject box = GameObject.Find(name + "(Clone)");
		return null == box ? null : box.GetComponent<T>();
	}

	static int[] IDs(List<DelegateIntCryptoProperty> items)
	{
		return items.Select(item => item.Value).ToArray();
	}

	[Fact]
	public void BuyingEquipmentPaysAndSellsTheNextLevel()
	{
		OpenShop(save => save.Gold.Value = 300);
		SellItemList list = m_shop.m_sellItemList;
		// The starter helmet, chest and sword are owned, so their next levels are on sale.
		Assert.Equal(new[] { 2, 10, 57, 60, 101, 102, 103 }, Icons(list).Select(icon => icon.Property.ID));
		Assert.True(list.IsShow);

		Release(Icon(list, 60).RadioButton, Icon(list, 60).RadioButton);
		BuyMessageBox box = Box<BuyMessageBox>("ItemBuyMessageBox");
		Assert.Equal("Do you want to buy ?", box.TitleMessage1.Text);
		Assert.Equal("AtkPower : 4", box.m_rows[0].Text);
		Assert.Equal("PowerStrike", box.SkillIcon1.Property.Name);
		Assert.Equal("300 G", box.ItemIcon.m_priceTextBox.Text);
		Assert.False(m_shop.m_buyButton.IsEnable);

		Release(box.OKButton, box.OKButton);
		Assert.Null(Box<BuyMessageBox>("ItemBuyMessageBox"));
		Assert.Equal(0, m_main.SaveProperty.Gold.Value);
		Assert.Contains(60, IDs(Saved().OwnedItems));
		// The entry now sells the cubic-priced next level; the shop turns to the inventory with the new axe focused.
		Assert.True(m_shop.m_inventory.IsShow);
		Assert.False(list.IsShow);
		ItemIcon next = Icon(list, 61);
		Assert.Equal("5", next.m_priceTextBox.Text);
		Assert.NotNull(next.m_cubicImage);
		Assert.True(m_shop.m_inventoryTab.IsFocus);
		Assert.True(Icon(m_shop.m_inventory, 60).RadioButton.IsFocus);

		// A cubic price is paid only in cubic: without it the not-enough box opens and nothing changes.
		Release(m_shop.m_shopTab, m_shop.m_shopTab);
		Assert.False(m_shop.m_inventory.IsShow);
		m_main.SaveProperty.Gold.Value = 1000;
		Release(next.RadioButton, next.RadioButton);
		box = Box<BuyMessageBox>("ItemBuyMessageBox");
		Assert.Equal("PowerStrike2", box.SkillIcon1.Property.Name);
		Release(box.OKButton, box.OKButton);
		Assert.NotNull(GameObject.Find("NotEnoughCubicMessageBox(Clone)"));
		Assert.Equal(1000, m_main.SaveProperty.Gold.Value);
		Assert.DoesNotContain(61, IDs(m_main.SaveProperty.OwnedItems));

		// With the cubic the top level is bought, its entry is disabled and the shop turns to the inventory again.
		m_main.SaveProperty.Cubic.Value = 5;
		Release(next.RadioButton, next.RadioButton);
		box = Box<BuyMessageBox>("ItemBuyMessageBox");
		Release(box.OKButton, box.OKButton);
		Assert.False(list.IsShow);
		Assert.Equal(0, m_main.SaveProperty.Cubic.Value);
		Assert.Equal(1000, m_main.SaveProperty.Gold.Value);
		Assert.False(next.RadioButton.IsEnable);
		Assert.Null(list.GetFocusedItemProperty());
	}

	[Fact]
	public void NotEnoughGoldChangesNothingAndTopLevelsShowDisabled()
	{
		OpenShop(save => { save.AddOwnedItemByID(2); save.AddOwnedItemByID(57); });
		SellItemList list = m_shop.m_sellItemList;
		// Owned top levels stay on sale but disabled.
		Assert.False(Icon(list, 2).RadioButton.IsEnable);
		Assert.False(Icon(list, 57).RadioButton.IsEnable);

		// An item of a pair shows the whole pair's bonuses, only those not zero.
		m_shop.RequestBuy(new ReactionParameter { parameter1 = Table<ItemProperty>.GetProperty(20) });
		Host.Step();
		BuyMessageBox box = Box<BuyMessageBox>("ItemBuyMessageBox");
		Assert.Equal(new[] { "HP : Increase 10%", "Defence : 5%", "Critical : 10%", null }, box.m_rows.Select(row => row.Text));
		Assert.False(box.SkillIcon1.gameObject.active);
		Release(box.OKButton, box.OKButton);
		Assert.NotNull(GameObject.Find("NotEnoughGoldMessageBox(Clone)"));
		Assert.DoesNotContain(20, IDs(m_main.SaveProperty.OwnedItems));
		Assert.True(list.IsShow);
	}

	[Fact]
	public void ConsumablesRecoverHPRaiseSPAndExchangeCubic()
	{
		OpenShop(save => { save.Gold.Value = 1000; save.HP.Value = 30; save.MaxSP.Value = 24; save.Cubic.Value = 1; });
		SellItemList list = m_shop.m_sellItemList;
		float maxHP = m_shop.m_previewCharacter.MaxHP.Value;

		Buy(101);
		Assert.Equal(30 + maxHP * 0.5f, m_main.SaveProperty.HP.Value, 3);
		Assert.True(Icon(list, 101).RadioButton.IsEnable);
		Buy(101);
		Assert.Equal(maxHP, Saved().HP.Value);
		Assert.False(Icon(list, 101).RadioButton.IsEnable);

		Buy(102);
		Assert.Equal(25, Saved().MaxSP.Value);
		Assert.False(Icon(list, 102).RadioButton.IsEnable);

		Assert.Equal(100, m_main.SaveProperty.Gold.Value);
		Buy(103);
		Assert.Equal(1100, Saved().Gold.Value);
		Assert.Equal(0, Saved().Cubic.Value);
	}

	/// <summary>Asks to buy the item and presses the buy box's OK button.</summary>
	void Buy(int itemID)
	{
		m_shop.RequestBuy(new ReactionParameter { parameter1 = Table<ItemProperty>.GetProperty(itemID) });
		Host.Step();
		BuyMessageBox box = Box<BuyMessageBox>("ItemBuyMessageBox");
		Release(box.OKButton, box.OKButton);
	}

	[Fact]
	public void EquippingArmourFromTheInventoryKeepsTheHPShare()
	{
		OpenShop(save => { save.AddOwnedItemByID(2); save.AddOwnedItemByID(10); save.HP.Value = 60; });
		Character knight = m_shop.m_previewCharacter;
		float ratio = knight.HP.Value / knight.MaxHP.Value;
		float maxHP = knight.MaxHP.Value;
		RadioButton drop = GameObject.Find("ArmorDrop").GetComponent<RadioButton>();
		Release(m_shop.m_inventoryTab, m_shop.m_inventoryTab);
		Assert.True(m_shop.m_inventory.IsShow);
		Release(Icon(m_shop.m_inventory, 2).RadioButton, drop);
		Assert.Equal(2, Saved().Helmet.Value);
		Assert.True(knight.MaxHP.Value > maxHP);
		maxHP = knight.MaxHP.Value;
		NextPage(m_shop.m_inventory);
		Release(Icon(m_shop.m_inventory, 10).RadioButton, drop);
		Assert.Equal(10, Saved().Chest.Value);
		Assert.Equal(2, Saved().Helmet.Value);
		Assert.True(knight.MaxHP.Value > maxHP);
		Assert.Equal(ratio, knight.HP.Value / knight.MaxHP.Value, 3);
		Assert.Equal(knight.HP.Value, Saved().HP.Value, 3);

		// Nothing is worn while the shop page shows.
		Release(m_shop.m_shopTab, m_shop.m_shopTab);
		Release(Icon(m_shop.m_inventory, 1).RadioButton, drop);
		Assert.Equal(2, m_main.SaveProperty.Helmet.Value);
	}

	[Fact]
	public void InventoryPagesByColumnTimesRow()
	{
		OpenShop(save => { foreach (int id in new[] { 2, 10, 57, 60 }) save.AddOwnedItemByID(id); });
		Inventory inventory = m_shop.m_inventory;
		Button previous = GameObject.Find("InventoryPrevious").GetComponent<Button>();
		Button next = GameObject.Find("InventoryNext").GetComponent<Button>();
		m_shop.ShowInventory();
		// 7 icons at 4 per page, in owned order.
		Assert.Equal(2, inventory.MaxPage);
		Assert.Equal(new[] { 1, 9, 56, 2 }, Icons(inventory).Where(icon => icon.gameObject.active).Select(icon => icon.Property.ID));
		Assert.False(previous.IsEnable);
		Assert.True(next.IsEnable);

		inventory.NextPage();
		Assert.Equal(new[] { 10, 57, 60 }, Icons(inventory).Where(icon => icon.gameObject.active).Select(icon => icon.Property.ID));
		Assert.True(previous.IsEnable);
		Assert.False(next.IsEnable);
		inventory.NextPage();
		Assert.Equal(2, inventory.CurrentPage);
		inventory.PreviousPage();
		Assert.Equal(1, inventory.CurrentPage);
		inventory.LastPage();
		Assert.Equal(2, inventory.CurrentPage);

		inventory.PreviousPage();
		inventory.SetPageByItemID(57);
		Assert.Equal(2, inventory.CurrentPage);
		Assert.False(Icon(inventory, 1).gameObject.active);
		// From the last page back to an earlier one.
		inventory.SetPageByItemID(1);
		Assert.Equal(1, inventory.CurrentPage);
		Assert.True(Icon(inventory, 1).gameObject.active);
	}

	[Fact]
	public void WeaponSlotsAddSwapReplaceAndRemove()
	{
		OpenShop(save => { save.AddOwnedItemByID(57); save.AddOwnedItemByID(60); save.AddWeaponInSlotByID(60); save.WeaponSlotCount.Value = 3; });
		WeaponSlot slots = m_shop.m_weaponSlot;
		Assert.False(slots.m_lockSlot[0].active);
		Assert.False(slots.m_emptySlot[1].active);
		Assert.True(slots.m_emptySlot[2].active);
		Assert.True(slots.m_lockSlot[3].active);
		Release(m_shop.m_inventoryTab, m_shop.m_inventoryTab);

		// A weapon already in the slots is not added again.
		Release(Icon(m_shop.m_inventory, 56).RadioButton, slots.m_emptySlot[2].GetComponent<RadioButton>());
		Assert.Equal(new[] { 56, 60 }, IDs(m_main.SaveProperty.WeaponsInSlot));

		// Dropped on a slot: that slot's weapon is replaced.
		Release(Icon(m_shop.m_inventory, 57).RadioButton, Icon(slots, 56).RadioButton);
		Assert.Equal(new[] { 57, 60 }, IDs(Saved().WeaponsInSlot));
		Host.Step();

		// Between slots: swapped.
		Release(Icon(slots, 57).RadioButton, Icon(slots, 60).RadioButton);
		Assert.Equal(new[] { 60, 57 }, IDs(Saved().WeaponsInSlot));
		Host.Step();

		// Dragged out: removed, but never the last.
		Release(Icon(slots, 60).RadioButton, null);
		Assert.Equal(new[] { 57 }, IDs(Saved().WeaponsInSlot));
		Host.Step();
		Release(Icon(slots, 57).RadioButton, null);
		Assert.Equal(new[] { 57 }, IDs(m_main.SaveProperty.WeaponsInSlot));
	}

	[Fact]
	public void UnlockingASlotCostsGoldUpToFourAndItsSlotTakesAWeapon()
	{
		OpenShop(save => { save.Gold.Value = 1500; save.AddOwnedItemByID(57); save.AddOwnedItemByID(60); save.AddWeaponInSlotByID(57); });
		WeaponSlot slots = m_shop.m_weaponSlot;
		Assert.False(slots.m_emptySlot[2].active);
		m_shop.RequestUnlockWeaponSlot();
		Host.Step();
		UnLockWeaponslotMessageBox box = Box<UnLockWeaponslotMessageBox>("UnlockWeaponSlotMessageBox");
		Assert.Equal("1000 G", box.m_priceText.Text);
		Assert.Equal("weapon slot ?", box.TitleMessage2.Text);

		Release(box.OKButton, box.OKButton);
		Assert.Equal(3, Saved().WeaponSlotCount.Value);
		Assert.Equal(500, m_main.SaveProperty.Gold.Value);
		Assert.False(slots.m_lockSlot[2].active);

		// A weapon dropped on the unlocked slot joins the slots and the preview holds it.
		Release(m_shop.m_inventoryTab, m_shop.m_inventoryTab);
		NextPage(m_shop.m_inventory);
		Release(Icon(m_shop.m_inventory, 60).RadioButton, slots.m_emptySlot[2].GetComponent<RadioButton>());
		Assert.Equal(new[] { 56, 57, 60 }, IDs(Saved().WeaponsInSlot));
		Assert.Equal("Axe", m_shop.m_previewCharacter.WeaponTypeProperty.Name);
		Assert.False(slots.m_emptySlot[2].active);

		m_shop.RequestUnlockWeaponSlot();
		Host.Step();
		box = Box<UnLockWeaponslotMessageBox>("UnlockWeaponSlotMessageBox");
		Release(box.OKButton, box.OKButton);
		Assert.NotNull(GameObject.Find("NotEnoughGoldMessageBox(Clone)"));
		Assert.Equal(3, m_main.SaveProperty.WeaponSlotCount.Value);

		m_main.SaveProperty.Gold.Value = 5000;
		m_main.SaveProperty.WeaponSlotCount.Value = 4;
		m_shop.RequestUnlockWeaponSlot();
		Host.Step();
		box = Box<UnLockWeaponslotMessageBox>("UnlockWeaponSlotMessageBox");
		Release(box.OKButton, box.OKButton);
		Assert.Equal(4, m_main.SaveProperty.WeaponSlotCount.Value);
		Assert.Equal(5000, m_main.SaveProperty.Gold.Value);
	}

	[Fact]
	public void OneMessageBoxAtATimeAndTheCubicBoxBuysThroughThePurchase()
	{
		OpenShop();
		SellItemList list = m_shop.m_sellItemList;
		Assert.False(m_shop.m_buyButton.IsEnable);
		Release(Icon(list, 60).RadioButton, Icon(list, 60).RadioButton);
		Assert.False(m_shop.m_buyButton.IsEnable);
		Button cancel = Box<BuyMessageBox>("ItemBuyMessageBox").transform.FindChild("CancelButton").GetComponent<Button>();
		Release(cancel, cancel);
		Host.Step();
		Assert.Null(Box<BuyMessageBox>("ItemBuyMessageBox"));
		// The Buy button opens the box of the focused item; without the gold its OK opens the not-enough box,
		// which the next Buy closes.
		Assert.True(m_shop.m_buyButton.IsEnable);
		Release(m_shop.m_buyButton, m_shop.m_buyButton);
		BuyMessageBox box = Box<BuyMessageBox>("ItemBuyMessageBox");
		Assert.Equal(60, box.ItemIcon.Property.ID);
		Release(box.OKButton, box.OKButton);
		Assert.NotNull(GameObject.Find("NotEnoughGoldMessageBox(Clone)"));
		Release(m_shop.m_buyButton, m_shop.m_buyButton);
		Assert.Null(GameObject.Find("NotEnoughGoldMessageBox(Clone)"));
		Assert.NotNull(Box<BuyMessageBox>("ItemBuyMessageBox"));
		Assert.False(m_shop.m_buyButton.IsEnable);

		m_shop.OpenCubicMessageBox();
		Host.Step();
		Assert.Null(Box<BuyMessageBox>("ItemBuyMessageBox"));
		CubicMessageBox cubic = Box<CubicMessageBox>("CubicMessageBoxAndroid");
		Assert.Same(m_shop, cubic.Target);

		// A cubic set goes to the purchase with the box as its observer; off the iPhone the pay method is asked,
		// in a box in front of the cubic box that takes a click the next frame.
		MakeInputDevices();
		Click(new Vector3(260, 280, 0));
		InAppPurchase purchase = m_main.GetComponent<InAppPurchase>();
		Assert.Same(cubic, purchase.Observer);
		Assert.Equal(1, SelectPayMethodMessageBox.selectedItemID);
		Click(new Vector3(520, 200, 0));
		Assert.EndsWith("itemid=1&paytype=2", Host.OpenedUrls.Single());

		m_shop.RequestUnlockWeaponSlot();
		Host.Step();
		Assert.Null(Box<CubicMessageBox>("CubicMessageBoxAndroid"));
		Host.Platform = RuntimePlatform.IPhonePlayer;
		m_shop.OpenCubicMessageBox();
		Host.Step();
		Assert.Null(Box<UnLockWeaponslotMessageBox>("UnlockWeaponSlotMessageBox"));
		cubic = Box<CubicMessageBox>("CubicMessageBox");
		Button close = cubic.transform.FindChild("CloseButton").GetComponent<Button>();
		Release(close, close);
		Assert.Null(Box<CubicMessageBox>("CubicMessageBox"));

		// The inventory page closes a buy box and keeps buying off.
		Release(m_shop.m_buyButton, m_shop.m_buyButton);
		Assert.NotNull(Box<BuyMessageBox>("ItemBuyMessageBox"));
		Release(m_shop.m_inventoryTab, m_shop.m_inventoryTab);
		Assert.Null(Box<BuyMessageBox>("ItemBuyMessageBox"));
		Assert.False(m_shop.m_buyButton.IsEnable);
	}

	[Fact]
	public void ThePreviewTurnsWhenDraggedAndStaysInView()
	{
		OpenShop();
		Transform knight = m_shop.m_previewCharacter.transform;
		Quaternion before = knight.rotation;
		m_shop.RotatePreview(new ReactionParameter { delta = new Vector3(30, 0, 0) });
		Assert.NotEqual(before, knight.rotation);
		Assert.Equal(m_shop.m_previewCharacter.CharacterBase.transform.position + new Vector3(0, 1, -5), m_shop.m_cameraScroll.transform.position);

		m_shop.GoToLobby();
		Host.Step();
		Assert.Equal("GameLobby", Application.loadedLevelName);
	}
}
