/*
 * Holds one EquipSlotSet row, which names an item for each of five slots, and turns those names
 * into item IDs. GetEquipments looks up each name that is not "None" through
 * Table<ItemProperty>.GetProperty and collects the ID of the result.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// EquipSlotSet 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("EquipSlotSet")]
public class EquipSlotSet : BaseProperty
{
  
    public string body;
    public string chest;
    public string head;
    public string shoulder;
    public string hand;


    [XmlAttributeAttribute("Body")]
    public string Body
    {
        get { return body; }
        set { body = value; }
    }

    [XmlAttributeAttribute("Chest")]
    public string Chest
    {
        get { return chest; }
        set { chest = value; }
    }

    [XmlAttributeAttribute("Head")]
    public string Head
    {
        get { return head; }
        set { head = value; }
    }

    [XmlAttributeAttribute("Shoulder")]
    public string Shoulder
    {
        get { return shoulder; }
        set { shoulder = value; }
    }


    [XmlAttributeAttribute("Hand")]
    public string Hand
    {
        get { return hand; }
        set { hand = value; }
    }

    /// <summary>
    /// Only Body, Head, Shoulder and Chest are read, in that order, so Hand never adds an ID. A
    /// slot whose text is null does not equal "None", so it is passed to the lookup. For example,
    /// with Body "Robe" and the others "None", the result holds one ID.
    /// </summary>
    public int[] GetEquipments()
    {
        List<int> equipList = new List<int>();
        if (Body != "None")
        {
            equipList.Add(Table<ItemProperty>.GetProperty(Body).ID);
        }
        if (Head != "None")
        {
            equipList.Add(Table<ItemProperty>.GetProperty(Head).ID);
        }
        if (Shoulder != "None")
        {
            equipList.Add(Table<ItemProperty>.GetProperty(Shoulder).ID);
        }
        if (Chest != "None")
        {
            equipList.Add(Table<ItemProperty>.GetProperty(Chest).ID);
        }
        return equipList.ToArray();
    }

}
