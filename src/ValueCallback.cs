/// <summary>
/// Called with the new value whenever a delegate property changes.
/// </summary>
public delegate void ValueCallback<T>(T value);
