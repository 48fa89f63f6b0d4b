/*
 * Builds the inventory's item icons from the saved list of owned item IDs, and manages two
 * highlight effects tied to armor and weapon icons. PrepareItemSlots, run by the base Start,
 * creates one hidden icon for each owned non-consumable item. AddSlot creates one icon later, then
 * re-sorts, re-pages and regroups the list. Armor and weapon icons get this object as their
 * radio-button target, with an action naming one of the private effect methods. Enabling either
 * effect turns the other off, and hiding the page turns both off.
 */
using UnityEngine;

public class Inventory : ItemSlot
{
    [SerializeField]
    private GameObject m_armorEffect;
    [SerializeField]
    private GameObject m_weaponSlotEffect;
    
    // Item Creation!!
    public override void PrepareItemSlots()
    {
        // The icon prefab is fetched once and cloned for each owned item.
        GameObject itemIcon = ResourceManager.Instance.RetrieveUI("ItemIcon");
        
        foreach (DelegateIntCryptoProperty ownedItemID in m_main.SaveProperty.OwnedItems)
        {
            ItemProperty currItem = Table<ItemProperty>.GetProperty(ownedItemID.Value);
            
            if (currItem == null)
                Debug.Break();
                
            // Consumable item don't have any icon
            if (currItem.ItemType == ItemType.Consume)
                continue;

            GameObject mInstance = Instantiate(itemIcon) as GameObject;
            mInstance.name = currItem.Name;
            
            // The icon is parented to the slot with unit scale and a z of -1; its x and y are set
            // later by the page layout.
            mInstance.transform.parent = this.gameObject.transform;
            mInstance.transform.localPosition = new Vector3(0, 0, -1);
            mInstance.transform.rotation = Quaternion.identity;
            mInstance.transform.localScale = Vector3.one;
            // Deactivated at once, so it stays out of view until a page shows it.
            GameUtil.SetActiveGameObject(mInstance, false);
            
            ItemIcon mItemIcon = mInstance.GetComponent<ItemIcon>();
            mItemIcon.Property = currItem;
            mItemIcon.RadioButton.Option = TouchableOption.DragOut;
            
            // Custom action should be placed here 
            // before call SetIconImage()
            if(currItem.ItemType == ItemType.Armor)
            {
                // The action string names EnableArmorEffect below, which runs on this object.
                mItemIcon.RadioButton.Target = this;
                mItemIcon.RadioButton.Action = "EnableArmorEffect";
            }
            
            else if(currItem.ItemType == ItemType.Weapon)
            {
                mItemIcon.RadioButton.Target = this;
                mItemIcon.RadioButton.Action = "EnableWeaponSlotEffect";
            }
            
            mItemIcon.SetLevel();
            mItemIcon.SetIconImage();
            mItemIcon.HideIcon();
            
            // No sorting happens here, so Start pages the list in this insertion order.
            m_itemIcons.Add(mItemIcon);
        }   
    }
    
    public override void AddSlot(ItemProperty itemProperty)
    {       
        if(itemProperty == null)
            return;

        GameObject itemIcon = ResourceManager.Instance.RetrieveUI("ItemIcon");
    
        GameObject mInstance = Instantiate(itemIcon) as GameObject;
        mInstance.name = itemProperty.Name;
        
        mInstance.transform.parent = this.gameObject.transform;
        mInstance.transform.localPosition = new Vector3(0, 0, -1);
        mInstance.transform.rotation = Quaternion.identity;
        mInstance.transform.localScale = Vector3.one;
        
        ItemIcon mItemIcon = mInstance.GetComponent<ItemIcon>();
        mItemIcon.Property = itemProperty;
        mItemIcon.RadioButton.Option = TouchableOption.DragOut;
        
        // Custom action should be placed here 
        // before call SetIconImage()
        if(itemProperty.ItemType == ItemType.Armor)
        {
            mItemIcon.RadioButton.Target = this;
            mItemIcon.RadioButton.Action = "EnableArmorEffect";
        }
        
        else if(itemProperty.ItemType == ItemType.Weapon)
        {
            mItemIcon.RadioButton.Target = this;
            mItemIcon.RadioButton.Action = "EnableWeaponSlotEffect";
        }
        
        mItemIcon.SetLevel();
        mItemIcon.SetIconImage();
        mItemIcon.HideIcon();
        mItemIcon.RadioButton.Initialize();
        
        // The icon is added at the end and then sorted, so it can land on any page.
        m_itemIcons.Add(mItemIcon);
    
    
        ItemIDCompareByItemIcon itemComparer = new ItemIDCompareByItemIcon();            
        m_itemIcons.Sort(itemComparer);    
        
        // Pages are recomputed, the current page is re-sliced from the sorted list, and the radio
        // group is rebuilt to include the new button. The new icon stays hidden until
        // ShowCurrentPage runs.
        CalculatePage();
        PrepareCurrentPage();        
        ResetRadioButtonGroup();
    }
    public override void ReplaceItemProperty(int itemID, ItemProperty itemProperty)
    {
    }
         
    private void EnableArmorEffect()
    {
        // Turns the weapon effect off first, so only one of the two effects shows at a time.
        DisableWeaponSlotEffect();
        GameUtil.SetActiveGameObject(m_armorEffect, true);   
    }
    private void DisableArmorEffect()
    {
        GameUtil.SetActiveGameObject(m_armorEffect, false);    
    }
    private void EnableWeaponSlotEffect()
    {
        DisableArmorEffect();
        GameUtil.SetActiveGameObject(m_weaponSlotEffect, true);
    }
    private void DisableWeaponSlotEffect()
    {
        GameUtil.SetActiveGameObject(m_weaponSlotEffect, false);    
    }
    
    /// <summary>
    /// Runs at the end of HideCurrentPage and clears both effects.
    /// </summary>
    protected override void HideCurrentPageCallback()
    {
        DisableArmorEffect();
        DisableWeaponSlotEffect();
    }
}
