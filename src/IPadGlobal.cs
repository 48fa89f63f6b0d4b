/*
 * Product ID variant whose GetPlatformID returns IPad_Paid, 1200 unless reassigned.
 */
using UnityEngine;

public class IPadGlobal : ItemProductID 
{
	public int IPad_Paid = 1200;
	
	public override int GetPlatformID ()
	{
		return IPad_Paid;
	}
}
