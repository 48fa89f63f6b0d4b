/*
 * Lays out a list of item icons in pages of column-by-row cells, and drives page navigation,
 * visibility and radio-button focus for them. Subclasses fill m_itemIcons in PrepareItemSlots.
 * Start then builds one radio group over every icon, computes the page count, and slices page 1
 * into m_currentPageItems, which ShowCurrentPage and HideCurrentPage act on. Each page change
 * hides the page, changes the page number, re-slices, shows, then clears focus, in that order.
 * Lookups by item ID search the whole list, not just the visible page.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ItemSlot : MonoBehaviour
{
    [SerializeField] private Button m_previousButton;
    [SerializeField] private Button m_nextButton;

    [SerializeField] protected float m_intervalX;
    [SerializeField] protected float m_intervalY;

    /* Trick!! Below variables may be set by other progams */
    [SerializeField] protected int m_column = 1;
    [SerializeField] protected int m_row = 1;
    [SerializeField] protected int m_currentPage = 1;   
    /// <summary>
    /// Set by CalculatePage; it is 0 when the list is empty.
    /// </summary>
    protected int m_maxPage = 1;
    
    protected int m_itemCountPerPage = 1;
    private bool m_isShow = false;

    [SerializeField] protected Main m_main;
    [SerializeField] protected Character m_player;


    /// <summary>
    /// Holds every icon in page order; m_currentPageItems is the slice for m_currentPage.
    /// </summary>
    protected List<ItemIcon> m_itemIcons = new List<ItemIcon>();
    protected List<ItemIcon> m_currentPageItems = new List<ItemIcon>();
    
    public bool IsShow
    {
        get { return m_isShow; }
        set { m_isShow = value; }
    }
    public int CurrentPage
    {
        get { return m_currentPage; }
    }
    public int MaxPage
    {
        get { return m_maxPage; }
    }
    public Main Main
    {
        set { m_main = value; }
    }
    public Character Player
    {
        set { m_player = value; }
    }
    
    /// <summary>
    /// Nothing is made visible here; ShowCurrentPage must be called to show page 1.
    /// </summary>
    public virtual void Start()
    {
        PrepareItemSlots();
        
        ResetRadioButtonGroup();
        
        CalculatePage();

        // The page resets to 1, so a ResetSlot rerun starts from the first page.
        m_currentPage = 1;
        PrepareCurrentPage();
    }

    public abstract void PrepareItemSlots();
    public abstract void AddSlot(ItemProperty itemProperty);    
    public abstract void ReplaceItemProperty(int itemID, ItemProperty itemProperty);
    
    private void EnableNextButton()
    {
        if(null != m_nextButton)
            m_nextButton.Enable();
    }
    private void DisableNextButton()
    {
        if(null != m_nextButton)
            m_nextButton.Disable();
    }
    private void EnablePreviousButton()
    {
        if(null != m_previousButton)
            m_previousButton.Enable();
    }
    private void DisablePreviousButton()
    {
        if(null != m_previousButton)
            m_previousButton.Disable();
    }

    /// <summary>
    /// Ceiling division: with 3 columns and 2 rows a page holds 6, so 14 icons give 14 / 6 = 2
    /// pages plus one for the remainder of 2, making 3. m_column and m_row must be positive.
    /// </summary>
    protected void CalculatePage()
    {
        m_itemCountPerPage = m_column * m_row;
        m_maxPage = m_itemIcons.Count / m_itemCountPerPage;
        if(m_itemIcons.Count % m_itemCountPerPage > 0)
            ++m_maxPage;
    }

    protected virtual void MoveCurrentPageItemIcon()
    {
        // Reset item icon position
        for(int i = 0; i < m_row; ++i)
        {
            for(int j = 0; j < m_column; ++j)
            {                
                // Cells fill left to right, then top to bottom. x grows by m_intervalX per column
                // and y falls by m_intervalY per row from the slot's origin. The break leaves only
                // the inner loop, but each later row then stops at its first cell.
                int index = i * m_column + j;
                if(index >= m_currentPageItems.Count)
                    break;
                                
                ItemIcon itemIcon = m_currentPageItems[index];
                Vector3 position = itemIcon.transform.localPosition;
                position.x = m_intervalX * j;
                position.y = -m_intervalY * i;
                itemIcon.transform.localPosition = position;
            }
        }
    }

    protected void PrepareCurrentPage()
    {
        // With 6 per page and 14 icons, page 3 starts at index 12 and takes min(6, 14 - 12) = 2
        // icons.
        int startIndex = (m_currentPage - 1) * m_itemCountPerPage;        
        int count = Mathf.Min(m_itemCountPerPage, m_itemIcons.Count - startIndex);
               
        m_currentPageItems.Clear();
        m_currentPageItems.AddRange(m_itemIcons.GetRange(startIndex, count));

        MoveCurrentPageItemIcon();
    }    
    
    public void ShowCurrentPage()
    {
        foreach(ItemIcon icon in m_currentPageItems)
            icon.ShowIcon();
        
        if(null != m_nextButton)
            GameUtil.SetActiveGameObject(m_nextButton.gameObject, true);

        if(null != m_previousButton)
            GameUtil.SetActiveGameObject(m_previousButton.gameObject, true);

        // With one page both buttons are disabled. Otherwise previous is off on the first page and
        // next is off on the last, and each is on wherever moving that way is possible.
        if(m_maxPage == 1)
        {
            DisableNextButton();
            DisablePreviousButton();
        }
        else
        {
            if(m_currentPage == 1)
                DisablePreviousButton();
                
            if(m_currentPage == m_maxPage)
                DisableNextButton();
                
            if(m_currentPage > 1)
                EnablePreviousButton();
                
            if(m_currentPage < m_maxPage)
                EnableNextButton();
        }
            
        IsShow = true;
    }
    public void HideCurrentPage()
    {
        foreach(ItemIcon icon in m_currentPageItems)
            icon.HideIcon();

        if(null != m_nextButton)
            GameUtil.SetActiveGameObject(m_nextButton.gameObject, false);

        if(null != m_previousButton)
            GameUtil.SetActiveGameObject(m_previousButton.gameObject, false);
        
        IsShow = false;
        
        HideCurrentPageCallback();
    }
    
    protected virtual void HideCurrentPageCallback()
    {        
    }

    public void NextPage()
    {
        if(m_currentPage >= m_maxPage)
            return;

        HideCurrentPage();
        
        m_currentPage++;
        PrepareCurrentPage();
        
        ShowCurrentPage();
        LoseAllFocus();
    }
    /// <summary>
    /// Jumps straight to the final page rather than one step, and does nothing if already there.
    /// </summary>
    public void LastPage()
    {
        if(m_currentPage >= m_maxPage)
            return;

        HideCurrentPage();

        m_currentPage = m_maxPage;
        PrepareCurrentPage();

        ShowCurrentPage();   
        LoseAllFocus();   
    }

    public void PreviousPage()
    {
        if(m_currentPage <= 1)
            return;

        HideCurrentPage();
                
        m_currentPage--;
        PrepareCurrentPage();
        
        ShowCurrentPage();
        LoseAllFocus();
    }

    public void SetPageByItemID(int itemID)
    {
        // This returns early on a single-page list, whose only page is already shown.
        if(m_maxPage <= 1)
            return;
            
        int index = -1;
                
        foreach(ItemIcon icon in m_itemIcons)
        {
            if(icon.Property.ID == itemID)
            {
                index = m_itemIcons.IndexOf(icon);
                break;
            }
        }
        
        // An ID that is not in the list leaves the current page as it is.
        if(index == -1)
            return;
            
        HideCurrentPage();
        
        // The page is the icon's index divided by the page size, plus one; with 6 per page, index
        // 13 gives 13 / 6 + 1 = 3.
        m_currentPage = index / (m_column * m_row) + 1;
        PrepareCurrentPage();
        
        ShowCurrentPage();
        LoseAllFocus(); 
    }
    
    public void ResetSlot()
    {
        // DestroyImmediate removes the icons at once, before Start rebuilds the list through
        // PrepareItemSlots; PrepareCurrentPage then replaces the stale current-page slice.
        foreach(ItemIcon icon in m_itemIcons)
            DestroyImmediate(icon.gameObject);
        
        m_itemIcons.Clear();
        
        Start();
    }

    public void DisableIcon(int itemID)
    {        
        ItemIcon itemIcon = m_itemIcons.Find(delegate(ItemIcon rhs) {
           return rhs.Property.ID == itemID;
        });
        
        if(null == itemIcon)
            return;
            
        itemIcon.DisableIcon();
    }

    public void EnableIcon(int itemID)
    {
        ItemIcon itemIcon = m_itemIcons.Find(delegate(ItemIcon rhs) {
           return rhs.Property.ID == itemID;
        });
        
        if(null == itemIcon)
            return;
            
        itemIcon.EnableIcon();
    }
                
    protected void ResetRadioButtonGroup()
    {
       // One list instance is shared by every button, so the group spans all pages, not just the
       // visible one.
       List<RadioButton> itemButtonGroup = new List<RadioButton>();
        
        foreach(ItemIcon icon in m_itemIcons)
            itemButtonGroup.Add(icon.RadioButton);
        
        foreach(ItemIcon icon in m_itemIcons)
            icon.RadioButton.Group = itemButtonGroup;
         
    }

    public void LoseAllFocus()
    {
        foreach(ItemIcon icon in m_itemIcons)
        {
            icon.RadioButton.SetFocus(false);
        }
    }
    /// <summary>
    /// This does not change page; pair it with SetPageByItemID to bring the focused icon into view.
    /// </summary>
    public void SetFocus(int itemID)
    {
        ItemIcon itemIcon = m_itemIcons.Find(delegate(ItemIcon rhs) {
           return rhs.Property.ID == itemID;
        });
        
        if(null == itemIcon)
            return;
            
        itemIcon.RadioButton.SetFocus(true);
    }

    public bool IsFocused()
    {
        // Only icons on the current page are checked.
        foreach(ItemIcon icon in m_currentPageItems)
        {
            if(icon.RadioButton.IsFocus)
                return true;
        }
        
        return false;
    }
}
