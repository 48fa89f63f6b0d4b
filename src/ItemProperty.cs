/*
 * Holds one row of the Item table, read from the attributes of an Item element. It stores art,
 * material and icon names, the type, kind and slot enums, two prices, the stat ratios, level,
 * pair, and effect names with their positions. Each property wraps a public field, so code can use
 * either one. Two attribute names differ from their fields: Materials fills material, and IsPaid
 * fills priceOfCubic.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Item 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("Item")]
public class ItemProperty : BaseProperty
{

    public string artAsset;
    public string material;
    public string icon;
    public ItemType itemType;
    public ItemKind kind;
    public EquipSlotType equipSlot;
    public int priceOfCubic;
    public int price;
    public float attackRatio;
    public float defenceRatio;
    public float criticalRatio;
    public float hpRatio;
    public int additionalSP;
    public int level;    //레벨
    public int pair;     //한손이 지정되었으면 다른 쪽 손도 지정해 주어야 함.
    public string defaultEffect;      //기본 효과[ex:발 끌림, 조각상처럼 머무름 등]
    /// <summary>
    /// Each effect position is a single float, so it holds one number rather than a point.
    /// </summary>
    public float defaultEffectPosition;    //기본 효과 위치
    public string attackEffect;      //공격시 사용하는 이펙트[ex:파이어 75%확률로 방출]
    public float attackEffectPosition;    //공격이펙트 위치


    [XmlAttributeAttribute("ArtAsset")]
    public string ArtAsset
    {
        get { return artAsset; }
        set { artAsset = value; }
    }
    [XmlAttributeAttribute("Materials")]
    public string Materials
    {
        get { return material; }
        set { material = value; }
    }

    [XmlAttributeAttribute("Icon")]
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    /// <summary>
    /// ItemType, Kind and EquipSlot must match a member name of their enum exactly, or
    /// XmlSerializer throws while it reads the table.
    /// </summary>
    [XmlAttributeAttribute("ItemType")]
    public ItemType ItemType
    {
        get { return itemType; }
        set { itemType = value; }
    }

    [XmlAttributeAttribute("Kind")]
    public ItemKind Kind
    {
        get { return kind; }
        set { kind = value; }
    }

    [XmlAttributeAttribute("EquipSlot")]
    public EquipSlotType EquipSlot
    {
        get { return equipSlot; }
        set { equipSlot = value; }
    }

    /// <summary>
    /// Although the attribute is named IsPaid, it is read as an int, so a value like "true" makes
    /// deserialization fail while whole numbers such as 0 are accepted.
    /// </summary>
    [XmlAttributeAttribute("IsPaid")]
    public int PriceOfCubic
    {
        get { return priceOfCubic; }
        set { priceOfCubic = value; }
    }

    [XmlAttributeAttribute("Price")]
    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    /// <summary>
    /// The four ratios are stored as given with no range check, so a zero or negative ratio reaches
    /// callers unchanged.
    /// </summary>
    [XmlAttributeAttribute("AttackRatio")]
    public float AttackRatio
    {
        get { return attackRatio; }
        set { attackRatio = value; }
    }

    [XmlAttributeAttribute("DefenceRatio")]
    public float DefenceRatio
    {
        get { return defenceRatio; }
        set { defenceRatio = value; }
    }

    [XmlAttributeAttribute("CriticalRatio")]
    public float CriticalRatio
    {
        get { return criticalRatio; }
        set { criticalRatio = value; }
    }

    [XmlAttributeAttribute("HPRatio")]
    public float HPRatio
    {
        get { return hpRatio; }
        set { hpRatio = value; }
    }

    [XmlAttributeAttribute("AdditionalSP")]
    public int AdditionalSP
    {
        get { return additionalSP; }
        set { additionalSP = value; }
    }

    /// <summary>
    /// Level and Pair are ints, and an attribute left out of the element leaves them at 0.
    /// </summary>
    [XmlAttributeAttribute("Level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }


    [XmlAttributeAttribute("Pair")]
    public int Pair
    {
        get { return pair; }
        set { pair = value; }
    }

    [XmlAttributeAttribute("DefaultEffect")]
    public string DefaultEffect
    {
        get { return defaultEffect; }
        set { defaultEffect = value; }
    }

    [XmlAttributeAttribute("DefaultEffectPosition")]
    public float DefaultEffectPosition
    {
        get { return defaultEffectPosition; }
        set { defaultEffectPosition = value; }
    }

    [XmlAttributeAttribute("AttackEffect")]
    public string AttackEffect
    {
        get { return attackEffect; }
        set { attackEffect = value; }
    }

    [XmlAttributeAttribute("AttackEffectPosition")]
    public float AttackEffectPosition
    {
        get { return attackEffectPosition; }
        set { attackEffectPosition = value; }
    }
}
