/*
 * Holds one downloaded asset bundle with its name and type.
 */
using UnityEngine;

public class ABdata  {
	
	public string name;
	public ABdataType type;
	public AssetBundle bundle;
	
	public ABdata ()
	{
	}
}
