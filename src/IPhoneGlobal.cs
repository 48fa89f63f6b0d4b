/*
 * Product ID variant whose GetPlatformID returns IPhone_Paid, 1100 unless reassigned.
 */
using UnityEngine;

public class IPhoneGlobal : ItemProductID 
{
	public int IPhone_Paid = 1100;
	
	public override int GetPlatformID ()
	{
		return IPhone_Paid;
	}
}
