using System.Xml.Serialization;

/// <summary>
/// XML root of the WeaponType table; its rows register in Table&lt;WeaponTypeProperty&gt; while it
/// is read.
/// </summary>
[XmlRootAttribute("WeaponTypeTable")]
public class WeaponTypeTable
{
    [XmlElement("WeaponType")]
    public TableRows<WeaponTypeProperty> rows = new TableRows<WeaponTypeProperty>();

    /// <summary>
    /// The damage of the weapon type's combo hit; comboCount 1 is the first hit (Combo1).
    /// </summary>
    public static DamageData GetDamageData(string name, int comboCount)
    {
        return Table<WeaponTypeProperty>.GetProperty(name).GetDamageData(comboCount);
    }
}
