/*
 * Pairs an integer type tag with an untyped data payload.
 */
using UnityEngine;

public class WaitMessage {
	public int type;
	public object data;
}
