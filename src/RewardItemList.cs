/*
 * PrepareItemSlots builds one hidden item icon per row of the lobby's selected arena kind that
 * names a reward item, and Start shows the current page. The lobby must be set through
 * GameArenaLobby before the icons are built, since the rows come from its selected kind.
 */
using UnityEngine;

/// <summary>
/// The arena lobby's page of the reward items of the selected arena kind.
/// </summary>
public class RewardItemList : ItemSlot
{
    private GameArenaLobby m_gameArenaLobby;

    public GameArenaLobby GameArenaLobby
    {
        set { m_gameArenaLobby = value; }
    }

    public override void Start()
    {
        base.Start();
        ShowCurrentPage();
    }

    public override void PrepareItemSlots()
    {
        GameObject itemIcon = ResourceManager.Instance.RetrieveUI("ItemIcon");

        // Rows whose reward is "None" get no icon, so there can be fewer icons than the arena kind
        // has rows.
        foreach (ArenaProperty arenaProperty in ArenaTable.GetArenaProperties(m_gameArenaLobby.SelectedArenaKind))
        {
            if ("None" == arenaProperty.RewardItem)
                continue;

            GameObject instance = Instantiate(itemIcon) as GameObject;
            instance.transform.parent = transform;
            instance.transform.localPosition = new Vector3(0, 0, -1);

            ItemIcon icon = instance.GetComponent<ItemIcon>();
            icon.Property = Table<ItemProperty>.GetProperty(arenaProperty.RewardItem);
            icon.SetLevel();
            icon.SetIconImage();
            icon.HideIcon();

            m_itemIcons.Add(icon);
        }
    }

    /// <summary>
    /// Does nothing, so the icons come only from the arena rows in PrepareItemSlots.
    /// </summary>
    public override void AddSlot(ItemProperty itemProperty)
    {
    }

    public override void ReplaceItemProperty(int itemID, ItemProperty itemProperty)
    {
    }
}
