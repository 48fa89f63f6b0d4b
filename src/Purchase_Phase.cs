/// <summary>
/// Where a purchase made on the payment page stands, kept in the "Purchasing" pref.
/// </summary>
public enum Purchase_Phase
{
	Phase_Buy_None = 0,
	Start,
	Recover,
}
