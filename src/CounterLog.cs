/*
 * Returns 1, 2, 3 and so on from one static counter shared by all callers.
 */
using UnityEngine;

public class CounterLog {
	private static int counter = 0;
	public static int getCounter(){
		return (++counter);
	}
}
