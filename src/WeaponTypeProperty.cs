/*
 * Holds one weapon type's row: three combo attributes, a back attack, an attack range and two
 * skills, all filled by XmlSerializer through the attribute properties. Each damage attribute goes
 * through ParseDamageData. The combo setters append, so the combo's length is the number of Combo
 * attributes set, and GetDamageData reads it by hit number starting at 1.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// WeaponType 테이블에 대한 테이블 데이터. A row is named after the ItemKind of its weapons; damage data
/// is written "shape,ratio".
/// </summary>
[Serializable]
[XmlRootAttribute("WeaponType")]
public class WeaponTypeProperty : BaseProperty
{
    List<DamageData> comboDataList = new List<DamageData>();
    public DamageData backAttackData;
    public float minAttackRange;
    public float maxAttackRange;
    /// <summary>
    /// Two fixed slots for Skill1 and Skill2, so GetSkillType takes 0 or 1.
    /// </summary>
    SkillType[] skillTypes = new SkillType[2];

    /// <summary>
    /// Splits "shape,ratio" at the commas, e.g. "Slash,1.5" gives shape "Slash" and ratio 1.5. The
    /// ratio is parsed in the invariant culture, so a dot is the decimal point whatever the locale,
    /// and text with no comma throws.
    /// </summary>
    static DamageData ParseDamageData(string src)
    {
        string[] dataString = src.Split(',');
        DamageData data = new DamageData();
        data.shape = dataString[0];
        data.ratio = float.Parse(dataString[1], System.Globalization.CultureInfo.InvariantCulture);
        return data;
    }

    /// <summary>
    /// Each Combo attribute adds the next hit of the combo.
    /// </summary>
    [XmlAttributeAttribute("Combo1")]
    public string Combo1
    {
        get { return comboDataList[0].shape; }
        set { comboDataList.Add(ParseDamageData(value)); }
    }

    [XmlAttributeAttribute("Combo2")]
    public string Combo2
    {
        get { return comboDataList[1].shape; }
        set { comboDataList.Add(ParseDamageData(value)); }
    }

    [XmlAttributeAttribute("Combo3")]
    public string Combo3
    {
        get { return comboDataList[2].shape; }
        set { comboDataList.Add(ParseDamageData(value)); }
    }

    [XmlAttributeAttribute("BackAttack")]
    public string BackAttack
    {
        get { return backAttackData.shape; }
        set { backAttackData = ParseDamageData(value); }
    }

    [XmlAttributeAttribute("MinAttackRange")]
    public float MinAttackRange
    {
        get { return minAttackRange; }
        set { minAttackRange = value; }
    }

    [XmlAttributeAttribute("MaxAttackRange")]
    public float MaxAttackRange
    {
        get { return maxAttackRange; }
        set { maxAttackRange = value; }
    }

    [XmlAttributeAttribute("Skill1")]
    public SkillType Skill1
    {
        get { return skillTypes[0]; }
        set { skillTypes[0] = value; }
    }

    [XmlAttributeAttribute("Skill2")]
    public SkillType Skill2
    {
        get { return skillTypes[1]; }
        set { skillTypes[1] = value; }
    }

    public DamageData BackAttackData
    {
        get { return backAttackData; }
    }

    /// <summary>
    /// The number of hits in the combo.
    /// </summary>
    public int ComboCount
    {
        get { return comboDataList.Count; }
    }

    /// <summary>
    /// comboCount counts from 1: hit 1 reads index 0, and 0 or a number above ComboCount throws.
    /// </summary>
    public DamageData GetDamageData(int comboCount)
    {
        return comboDataList[comboCount - 1];
    }

    public SkillType GetSkillType(int index)
    {
        return skillTypes[index];
    }
}
