/*
 * Groups one dialogue option's highlight sprite, text label and root object.
 */
using UnityEngine;

/// <summary>
/// 对话选项
/// </summary>
public class TalkChooseTable {
	public UISprite bgSp;
	public UILabel talkLa;
	public GameObject talkUIObj;
}
