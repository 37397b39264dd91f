/*
 * Pairs an integer event id with an arbitrary data object.
 */
using System;
using UnityEngine;

public class LTEvent {
	public int id;
	public System.Object data;
	public LTEvent(int id, object data){
		this.id = id;
		this.data = data;
	}
}
