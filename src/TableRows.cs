using System.Collections.ObjectModel;

/// <summary>
/// The row list of a table's XML root. XmlSerializer adds each row once it is read, and the row
/// registers itself in Table&lt;T&gt; there.
/// </summary>
public class TableRows<T> : Collection<T> where T : BaseProperty
{
    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        Table<T>.Register(item);
    }
}
