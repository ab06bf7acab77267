/*
 * Shows a role's name as an image sprite chosen by role ID; InitAwake must run before
 * SetCurrBitMapName.
 */
using UnityEngine;

/// <summary>
/// 角色位图名字
/// </summary>
public class UIBitMapName : MonoBehaviour {
	
	#region Parameter
	
	private UISprite bitMapSp;
	
	private string[] mapNameList = new string[]{"bb_0019","bb_0022","bb_0024","bb_0021","bb_0023"};
	private int[] roleIDList = new int[]{10100,10200,10300,10400,10500};
	
	#endregion	
	
	#region Function
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void InitAwake(){
		bitMapSp = this.transform.Find("NameSprite").GetComponent<UISprite>();	
	}
	
	/// <summary>
	/// 设置当前位图名字
	/// </summary>
	/// <param name="id">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetCurrBitMapName(int id){
		// An ID not in roleIDList leaves the current sprite unchanged. A match sets the sprite at
		// the same index and resizes it to its pixel size.
		for(int i=0;i<roleIDList.Length;i++){
			if(roleIDList[i] == id){
				bitMapSp.spriteName = mapNameList[i];
				bitMapSp.MakePixelPerfect();
				break;
			}
		}
	}
	
	#endregion	
}
