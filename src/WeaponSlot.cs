/*
 * Builds the weapon slot row from save data and handles drags onto and off it. Unlocked slots show
 * one icon per saved weapon in order, and the rest show an empty marker. Dragging an icon out
 * calls EmptySlot, which removes that weapon. Dragging something in calls FillItem, which swaps,
 * replaces or appends a weapon and equips it on the player. Every accepted change saves and then
 * calls ResetSlot to rebuild the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class WeaponSlot : ItemSlot
{
    public List<GameObject> m_lockSlot = new List<GameObject> ();

    public List<GameObject> m_emptySlot = new List<GameObject> ();

    public override void PrepareItemSlots ()
    {
        // All empty markers are hidden first, so only free unlocked slots show one after the loop.
        foreach (GameObject empty in m_emptySlot) {
            GameUtil.SetActiveGameObject (empty, false);
        }
        GameObject icon = ResourceManager.Instance.RetrieveUI ("ItemIcon");
        int slotCount = m_main.SaveProperty.WeaponSlotCount.Value;
        // Both lists are indexed up to the unlocked slot count, so each needs at least that many
        // entries.
        for (int i = 0; i < slotCount; ++i) {
            GameUtil.SetActiveGameObject (m_lockSlot [i], false);
            // There can be fewer saved weapons than unlocked slots; for example, 3 slots with 2
            // weapons leaves slot 2 empty.
            if (i < m_main.SaveProperty.WeaponsInSlot.Count) {
                int itemID = m_main.SaveProperty.WeaponsInSlot [i].Value;
                // One icon prefab is fetched once and cloned for each saved weapon.
                GameObject itemIcon = GameObject.Instantiate (icon) as GameObject;
                itemIcon.transform.parent = this.gameObject.transform;
                itemIcon.transform.localPosition = new Vector3 (0f, -1f);
                itemIcon.transform.rotation = Quaternion.identity;
                itemIcon.transform.localScale = Vector3.one;
                ItemIcon itemIconScript = itemIcon.GetComponent<ItemIcon> ();
                ItemProperty itemProperty = Table<ItemProperty>.GetProperty (m_main.SaveProperty.WeaponsInSlot [i].Value);
                itemIconScript.Property = itemProperty;
                // These action strings name EmptySlot and FillItem below, with this slot as their
                // target.
                itemIconScript.RadioButton.Option = TouchableOption.DragInOut;
                itemIconScript.RadioButton.DragOutAction = "EmptySlot";
                itemIconScript.RadioButton.DragOutTarget = this;
                itemIconScript.RadioButton.DragInAction = "FillItem";
                itemIconScript.RadioButton.DragInTarget = this;
                itemIconScript.SetIconImage ();
                itemIconScript.SetLevel ();
                itemIconScript.HideIcon ();
                m_itemIcons.Add (itemIconScript);
            } else {
                Debug.Log ("Empty");
                GameUtil.SetActiveGameObject (m_emptySlot [i], true);
            }
        }
    }

    public void EmptySlot (ReactionParameter reactionParameter)
    {
        ItemProperty itemProperty = reactionParameter.parameter1 as ItemProperty;
        if (null == itemProperty) {
            return;
        }

        // The last remaining weapon is never removed, so at least one stays slotted.
        if (1 == m_main.SaveProperty.WeaponsInSlot.Count) {
            return;
        }

        RadioButton owner = reactionParameter.owner as RadioButton;
        RadioButton to = reactionParameter.to as RadioButton;
        // A drag ending on another icon with the same root is a reorder, which FillItem handles as
        // a swap, so nothing is removed here.
        if (null != owner && null != to && to.Root == owner.Root) {
            return;
        }

    
        m_main.SaveProperty.RemoveWeaponInSlotByID (itemProperty.ID);
        m_main.Save ();
        ResetSlot ();
    }

    public void FillItem (ReactionParameter reactionParameter)
    {
        RadioButton owner = reactionParameter.owner as RadioButton;
        RadioButton to = reactionParameter.to as RadioButton;
        // Both buttons under the same root means a drag inside this row, so the two weapons trade
        // places by ID.
        if (null != owner && null != to && to.Root == owner.Root) {
            ItemIcon fromIcon = owner.transform.parent.GetComponent<ItemIcon> ();
            ItemIcon toIcon = to.transform.parent.GetComponent<ItemIcon> ();
            m_main.SaveProperty.SwapWeaponInsSlotByID (fromIcon.Property.ID, toIcon.Property.ID);
            m_main.Save ();
            ResetSlot ();
            return;
        }

        ItemProperty itemProperty = reactionParameter.parameter1 as ItemProperty;
        if (null == itemProperty) {
            return;
        }
        if (ItemType.Weapon != itemProperty.ItemType) {
            return;
        }
        // A weapon already in a slot is ignored, so no weapon is slotted twice.
        if (null != m_main.SaveProperty.WeaponsInSlot.Find (rhs => rhs.Value == itemProperty.ID)) {
            return;
        }

        // Dropping on an icon replaces that slot's weapon; dropping elsewhere, such as on a free
        // slot's mark, appends, up to the unlocked slot count.
        ItemIcon toItemIcon = null == to ? null : to.transform.parent.GetComponent<ItemIcon> ();
        if (null != toItemIcon) {
            DelegateIntCryptoProperty toSlot = m_main.SaveProperty.WeaponsInSlot.Find (rhs => rhs.Value == toItemIcon.Property.ID);
            toSlot.Value = itemProperty.ID;
        } else {
            // Appending stops once every unlocked slot is filled.
            if (m_main.SaveProperty.WeaponSlotCount.Value <= m_main.SaveProperty.WeaponsInSlot.Count) {
                return;
            }
            m_main.SaveProperty.AddWeaponInSlotByID (itemProperty.ID);
        }
        // The dropped weapon is equipped whether it replaced a slot or was appended.
        EquipItem(itemProperty.ID);

        m_main.Save ();
        ResetSlot ();
    }

    private void EquipItem(int itemID)
    {
        // The current weapon is detached before the new ID is equipped, and then the character's
        // Idle state is reset and re-enabled.
        m_player.DetachWeapon ();
        m_player.EquipItem (itemID);

        State state = m_player.StateManager.GetState (StateGroupType.Character, StateType.Idle);
        state.Reset ();
        state.EnableState ();
    }

    public override void AddSlot (ItemProperty itemProperty)
    {
    }

    public override void ReplaceItemProperty (int itemID, ItemProperty itemProperty)
    {

    }

    public override void Start ()
    {
        // The base setup runs before the current page is shown.
        base.Start ();
        ShowCurrentPage ();
    }
}
