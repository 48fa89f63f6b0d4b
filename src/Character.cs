using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The knight or a monster: its row, what it wears, its combat stats and its states. The knight's HP
/// is the save's HP; stats are the row's raised by the worn items' ratios and the buffs.
/// </summary>
public class Character : MonoBehaviour
{
    public List<EquipSlot> m_equipSlots = new List<EquipSlot>();

    private int m_id;
    private string m_baseName;
    private CharacterProperty m_property;
    private SaveProperty m_saveProperty;
    private WeaponTypeProperty m_weaponTypeProperty;
    private int m_weaponIndex;
    private Direction m_direction = Direction.Right;
    private bool m_isInvincible;
    private ZoneManager m_zoneManager;

    private DelegateFloatCryptoProperty m_hp = new DelegateFloatCryptoProperty(true);
    private DelegateFloatCryptoProperty m_maxHP = new DelegateFloatCryptoProperty(true);
    private DelegateFloatCryptoProperty m_attackPower = new DelegateFloatCryptoProperty(true);
    private DelegateFloatCryptoProperty m_defenceRatio = new DelegateFloatCryptoProperty(true);
    private DelegateProperty<Vector3> m_speed = new DelegateProperty<Vector3>();
    private DelegateIntCryptoProperty m_skillPoint = new DelegateIntCryptoProperty(true);
    private DelegateIntCryptoProperty m_monsterKillCount = new DelegateIntCryptoProperty(true);
    private DelegateProperty<List<SkillProperty>> m_currentAvaliableSkills = new DelegateProperty<List<SkillProperty>>();

    /// <summary>
    /// Setting the ID also picks the character row, which the generator's pool compares.
    /// </summary>
    public int ID
    {
        get { return m_id; }
        set { m_id = value; m_property = Table<CharacterProperty>.GetProperty(value); }
    }

    public string BaseName
    {
        get { return m_baseName; }
        set { m_baseName = value; }
    }

    public CharacterProperty Property
    {
        get { return m_property; }
    }

    public SaveProperty SaveProperty
    {
        get { return m_saveProperty; }
    }

    public WeaponTypeProperty WeaponTypeProperty
    {
        get { return m_weaponTypeProperty; }
    }

    public DelegateFloatCryptoProperty HP
    {
        get { return m_hp; }
    }

    public DelegateFloatCryptoProperty MaxHP
    {
        get { return m_maxHP; }
    }

    public DelegateFloatCryptoProperty AttackPower
    {
        get { return m_attackPower; }
    }

    public DelegateFloatCryptoProperty DefenceRatio
    {
        get { return m_defenceRatio; }
    }

    public DelegateProperty<Vector3> Speed
    {
        get { return m_speed; }
    }

    public DelegateIntCryptoProperty SkillPoint
    {
        get { return m_skillPoint; }
    }

    public DelegateIntCryptoProperty MonsterKillCount
    {
        get { return m_monsterKillCount; }
    }

    public DelegateProperty<List<SkillProperty>> CurrentAvaliableSkills
    {
        get { return m_currentAvaliableSkills; }
    }

    public bool IsInvincible
    {
        get { return m_isInvincible; }
    }

    public ZoneManager ZoneManager
    {
        get { return m_zoneManager; }
    }

    public StateManager StateManager
    {
        get { return GetComponent<StateManager>(); }
    }

    public Collider Collider
    {
        get { return GetComponent<Collider>(); }
    }

    /// <summary>
    /// The animated model, the first child.
    /// </summary>
    public GameObject CharacterBase
    {
        get { return transform.GetChild(0).gameObject; }
    }

    public RelationShip RelationShip
    {
        get { return GameUtil.GetRelationShip(gameObject.layer); }
    }

    /// <summary>
    /// A character starts with no kills; Initialize leaves the count, which the game resets, so a
    /// resurrected knight keeps his.
    /// </summary>
    public void Awake()
    {
        m_monsterKillCount.Value = 0;
    }

    /// <summary>
    /// The knight (a save given) wears the save's helmet, chest and first slotted weapon and takes
    /// its HP and SP from the save; a monster wears its equip set and starts at full HP.
    /// </summary>
    public void Initialize(SaveProperty saveProperty, string name, int layer)
    {
        m_saveProperty = saveProperty;
        gameObject.name = name;
        gameObject.layer = layer;
        m_zoneManager = new ZoneManager(this);
        m_isInvincible = false;
        m_weaponIndex = 0;

        if (null != saveProperty)
        {
            m_hp = saveProperty.HP;
            EquipItem(saveProperty.Helmet.Value);
            EquipItem(saveProperty.Chest.Value);
            EquipItem(saveProperty.WeaponsInSlot[0].Value);
            m_skillPoint.Value = saveProperty.MaxSP.Value;
        }
        else
        {
            EquipSlotSet set = Table<EquipSlotSet>.GetProperty(m_property.EquipSet);
            foreach (int itemID in set.GetEquipments())
                EquipItem(itemID);
            m_skillPoint.Value = m_property.SP;
            RecalulcateCombatProperty();
            m_hp.Value = m_maxHP.Value;
        }

        if (null != World.Instance && !World.Instance.m_characterList.Contains(this))
            World.Instance.m_characterList.Add(this);

        StateManager.RegisterState();
        StateManager.EnableDefaultState(StateGroupType.Character);
        if (null == saveProperty)
            GameUtil.EnableAI(StateManager);
    }

    /// <summary>
    /// Wears the item, or all the items of its pair, on the slots of their kind; what was there goes
    /// back to the pool. A weapon also sets the weapon type and its skills.
    /// </summary>
    public void EquipItem(int itemID)
    {
        Item[] items = GameObjectGenerator.Instance.GenerateItem(itemID);
        if (null == items)
            return;

        foreach (Item item in items)
        {
            EquipSlot slot = m_equipSlots.Find(rhs => rhs.equipSlotType == item.Property.EquipSlot);
            if (null == slot)
            {
                GameObjectGenerator.Instance.RestoreItem(item);
                continue;
            }
            if (null != slot.item && item != slot.item)
                GameObjectGenerator.Instance.RestoreItem(slot.item);

            item.Owner = this;
            item.transform.parent = null == slot.transformToAttach ? CharacterBase.transform : slot.transformToAttach;
            item.transform.localPosition = Vector3.zero;
            GameUtil.MapBones(CharacterBase.transform, item);
            slot.item = item;

            if (ItemType.Weapon == item.Property.ItemType)
                SetWeaponType(item.Property);
        }
        RecalulcateCombatProperty();
    }

    public void DetachWeapon()
    {
        foreach (EquipSlot slot in m_equipSlots)
        {
            if (null == slot.item || ItemType.Weapon != slot.item.Property.ItemType)
                continue;
            GameObjectGenerator.Instance.RestoreItem(slot.item);
            slot.item = null;
        }
        RecalulcateCombatProperty();
    }

    /// <summary>
    /// Wears the next weapon of the save's slots, back to the first after the last.
    /// </summary>
    public void EquipNextWeapon()
    {
        if (null == m_saveProperty || m_saveProperty.WeaponsInSlot.Count < 2)
            return;
        m_weaponIndex = (m_weaponIndex + 1) % m_saveProperty.WeaponsInSlot.Count;
        DetachWeapon();
        EquipItem(m_saveProperty.WeaponsInSlot[m_weaponIndex].Value);
    }

    private void SetWeaponType(ItemProperty weapon)
    {
        m_weaponTypeProperty = Table<WeaponTypeProperty>.GetProperty(weapon.Kind.ToString());
        List<SkillProperty> skills = new List<SkillProperty>();
        for (int i = 0; i < 2; ++i)
        {
            SkillProperty skill = SkillTable.GetSkill(m_weaponTypeProperty.GetSkillType(i), weapon.Level);
            if (null != skill)
                skills.Add(skill);
        }
        m_currentAvaliableSkills.Value = skills;
    }

    public void RecalulcateCombatProperty()
    {
        CalculateStatus();
    }

    /// <summary>
    /// MaxHP = row HP x (1 + worn items' HP ratios); attack power = row x (1 + items' and buffs'
    /// attack ratios) + buffs' attack power; defence = items' and buffs' defence ratios.
    /// </summary>
    public void CalculateStatus()
    {
        float hpRatio = 0, attackRatio = 0, defenceRatio = 0;
        foreach (EquipSlot slot in m_equipSlots)
        {
            if (null == slot.item)
                continue;
            hpRatio += slot.item.Property.HPRatio;
            attackRatio += slot.item.Property.AttackRatio;
            defenceRatio += slot.item.Property.DefenceRatio;
        }
        AdditionalStatus buff = GetComponent<BuffManager>().AdditionalStatus;
        m_maxHP.Value = m_property.HP * (1 + hpRatio);
        m_attackPower.Value = m_property.AttackPower * (1 + attackRatio + buff.attackRatio) + buff.attackPower;
        m_defenceRatio.Value = defenceRatio + buff.defenceRatio;
        m_speed.Value = new Vector3(m_property.SpeedX, 0, m_property.SpeedY);
    }

    /// <summary>
    /// Takes a hit of the other side: the damage less the defence share. A hit while still reeling
    /// from the last knocks down (special damaged). At 0 HP the dead state plays and the killer is
    /// credited with the kill (and the gold, where the stage drops it).
    /// </summary>
    public void Damage(Character attacker, float damage)
    {
        if (m_isInvincible || 0 >= m_hp.Value)
            return;

        m_hp.Value = Mathf.Max(0, m_hp.Value - Mathf.Max(0, damage * (1 - m_defenceRatio.Value)));
        if (0 < m_hp.Value)
        {
            bool isSpecial = StateManager.IsEnable(StateGroupType.Character, StateType.Damaged);
            StateManager.EnableState(StateGroupType.Character, isSpecial ? StateType.SpecialDamaged : StateType.Damaged);
            return;
        }

        StateManager.EnableState(StateGroupType.Character, StateType.Dead);
        if (null == attacker)
            return;
        attacker.MonsterKillCount.Value += 1;
        if (null == attacker.SaveProperty)
            return;
        attacker.SaveProperty.TotalMonsterKillCount.Value += 1;
        if (World.Instance.GetComponent<StageManager>().DropGold)
        {
            attacker.SaveProperty.Gold.Value += m_property.ObtainGold;
            attacker.SaveProperty.TotalAcquiredGold.Value += m_property.ObtainGold;
        }
    }

    public void SetInvincible(bool isInvincible)
    {
        m_isInvincible = isInvincible;
    }

    public void DisableAI()
    {
        GameUtil.DisableAI(StateManager);
    }

    public Direction GetDirection()
    {
        return m_direction;
    }

    public void SetDirection(Direction direction)
    {
        m_direction = direction;
    }

    /// <summary>
    /// The mirror of the shapes, which are written facing right: x is -1 facing left.
    /// </summary>
    public Vector3 GetInverseDirection()
    {
        return new Vector3(Direction.Left == m_direction ? -1 : 1, 1, 1);
    }
}
