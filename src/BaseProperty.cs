using System;
using System.Xml.Serialization;

/// <summary>
/// Common part of every table row: the ID and the name that Table&lt;T&gt; finds it by.
/// </summary>
[Serializable]
public class BaseProperty
{
    public int id;
    public string name;

    [XmlAttributeAttribute("ID")]
    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    [XmlAttributeAttribute("Name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
}
