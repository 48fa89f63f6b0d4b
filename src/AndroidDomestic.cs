/*
 * Product ID variant whose GetPlatformID returns 0, whatever the caller.
 */
using UnityEngine;

public class AndroidDomestic : ItemProductID 
{
	public override int GetPlatformID ()
	{
		return 0;
	}
}
