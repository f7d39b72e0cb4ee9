/*
 * Orders vectors by x alone, so vectors with equal x compare equal whatever their y and z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Vector3Sorter : IComparer<Vector3> {
	public int Compare(Vector3 a, Vector3 b) {
		if (a.x > b.x) {
				return 1;
		}
		if (a.x < b.x) {
				return -1;
		}
		return 0;
	}
	
}
