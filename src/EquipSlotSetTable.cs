using System.Xml.Serialization;

/// <summary>
/// XML root of the EquipSlotSet table; its rows register in Table&lt;EquipSlotSet&gt; while it is read.
/// </summary>
[XmlRootAttribute("EquipSlotSetTable")]
public class EquipSlotSetTable
{
    [XmlElement("EquipSlotSet")]
    public TableRows<EquipSlotSet> rows = new TableRows<EquipSlotSet>();
}
