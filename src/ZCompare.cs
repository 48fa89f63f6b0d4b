/*
 * Orders Touchables by ascending transform z, with the first argument's smaller z sorting earlier;
 * equal z gives 0.
 */
using System.Collections;
using System.Collections.Generic;

public class ZCompare : IComparer<Touchable> {
		public int Compare(Touchable rhs, Touchable lhs) {
			if(rhs.transform.position.z < lhs.transform.position.z) return -1;
			if(rhs.transform.position.z > lhs.transform.position.z) return 1;
			return 0;
		}
	
}
