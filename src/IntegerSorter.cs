/*
 * Orders integers in ascending order by returning the difference of the two values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
 
public class IntegerSorter : IComparer<int> {
	 public int Compare(int a,int b) {
		return a-b;
	}
}
