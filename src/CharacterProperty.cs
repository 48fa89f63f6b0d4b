/*
 * Holds one row of the Character table, read from the attributes of a Character element. It stores
 * stats such as HP, SP, two speeds, scale, attack power and gold, plus names that refer to rows of
 * other tables. EquipSet, AISet, CharacterBase and DeadEffect are kept as plain strings, and
 * nothing here looks them up or checks them.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Character 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("Character")]
public class CharacterProperty : BaseProperty
{
    public string equipSet;
    public int hp;
    public int sp;

    /// <summary>
    /// XmlSerializer reads float attributes with culture-invariant parsing, so decimals in the data
    /// must use "." whatever the device culture.
    /// </summary>
    public float speedX;

    public float speedY;
    public float scale;        //캐릭터의 스케일[키]
    public float attackPower;
    public string characterBase;
    public string aiSet;
    public int obtainGold;
    public string deadEffect;

    [XmlAttributeAttribute("EquipSet")]
    public string EquipSet
    {
        get { return equipSet; }
        set { equipSet = value; }
    }

    /// <summary>
    /// HP and SP are ints, so an attribute such as "12.5" makes deserialization fail instead of
    /// being rounded.
    /// </summary>
    [XmlAttributeAttribute("HP")]
    public int HP
    {
        get { return hp; }
        set { hp = value; }
    }

    [XmlAttributeAttribute("SP")]
    public int SP
    {
        get { return sp; }
        set { sp = value; }
    }

    [XmlAttributeAttribute("SpeedX")]
    public float SpeedX
    {
        get { return speedX; }
        set { speedX = value; }
    }

    [XmlAttributeAttribute("SpeedY")]
    public float SpeedY
    {
        get { return speedY; }
        set { speedY = value; }
    }

    [XmlAttributeAttribute("Scale")]
    public float Scale
    {
        get { return scale; }
        set { scale = value; }
    }

    [XmlAttributeAttribute("AttackPower")]
    public float AttackPower
    {
        get { return attackPower; }
        set { attackPower = value; }
    }

    [XmlAttributeAttribute("CharacterBase")]
    public string CharacterBase
    {
        get { return characterBase; }
        set { characterBase = value; }
    }

    [XmlAttributeAttribute("AISet")]
    public string AISet
    {
        get { return aiSet; }
        set { aiSet = value; }
    }

    [XmlAttributeAttribute("ObtainGold")]
    public int ObtainGold
    {
        get { return obtainGold; }
        set { obtainGold = value; }
    }

    [XmlAttributeAttribute("DeadEffect")]
    public string DeadEffect
    {
        get { return deadEffect; }
        set { deadEffect = value; }
    }
}
