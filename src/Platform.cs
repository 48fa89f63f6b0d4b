/// <summary>
/// Platform flags of an ItemProductID.
/// </summary>
[System.Flags]
public enum Platform
{
	Domestic = 1,
	Global = 2,
	IPad = 4,
}
