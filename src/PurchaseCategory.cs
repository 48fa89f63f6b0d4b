/// <summary>
/// The payment page a purchase went to; stored in "Purchasing", which is read back as a Purchase_Phase.
/// </summary>
public enum PurchaseCategory
{
	Danal = (int)Purchase_Phase.Start,
}
