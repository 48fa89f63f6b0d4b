using System.Collections.Generic;

/// <summary>
/// Registry of the rows of one table, found by ID or by name. Rows register themselves while their
/// table is read (see TableRows).
/// </summary>
public class Table<T> where T : BaseProperty
{
    static Dictionary<int, T> s_idMap = new Dictionary<int, T>();
    static Dictionary<string, T> s_nameMap = new Dictionary<string, T>();
    static List<T> s_dataList = new List<T>();

    public static string TableName;

    public static T[] DataList
    {
        get { return s_dataList.ToArray(); }
    }

    public static int Count
    {
        get { return s_dataList.Count; }
    }

    public static void Register(T property)
    {
        // A row read again replaces the one with the same ID.
        T old;
        if (s_idMap.TryGetValue(property.ID, out old))
        {
            s_dataList.Remove(old);
            if (null != old.Name) s_nameMap.Remove(old.Name);
        }

        s_idMap[property.ID] = property;
        if (null != property.Name) s_nameMap[property.Name] = property;
        s_dataList.Add(property);
    }

    public static T GetProperty(int id)
    {
        T property;
        s_idMap.TryGetValue(id, out property);
        return property;
    }

    public static T GetProperty(string name)
    {
        if (null == name) return null;

        T property;
        s_nameMap.TryGetValue(name, out property);
        return property;
    }
}
