/*
 * Serializable list of integers saved as the equipment record.
 */
using UnityEngine;

[System.Serializable]
public class EquipArchive
{
	public System.Collections.Generic.List< int > arrEquipList = new System.Collections.Generic.List< int >();
}
