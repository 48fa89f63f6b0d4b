/// <summary>
/// Holds a named value and calls every registered callback with it when it is set, and once when
/// each callback is added.
/// </summary>
public class DelegateProperty<T>
{
	private string			name;
	private T				propertyValue;
	public ValueCallback<T> callbacks;

	public string Name
	{
		get { return name; }
		set { name = value; }
	}

	public T Value
	{
		set
		{
			// Notifies on any set except null over null; an equal value still reassigns and
			// notifies, e.g. setting 3 over 3 reaches the final branch.
			if (null != propertyValue && false == propertyValue.Equals(value))
			{
				propertyValue = value;
			}
			else if (null == propertyValue && null == value)
			{
				return;
			}
			else
			{
				propertyValue = value;
			}

			if (null != callbacks)
			{
				callbacks(propertyValue);
			}
		}			
		get { return propertyValue; }
	}

	public void AddCallback(ValueCallback<T> callback)
	{
		if (null == callbacks)
		{
			callbacks = callback;
		}
		else
		{
			callbacks += callback;
		}

		callback(propertyValue);
	}

	public void RemoveCallback(ValueCallback<T> callback)
	{
		if (null == callbacks)
		{
			return;
		}

		callbacks -= callback;
	}
}
