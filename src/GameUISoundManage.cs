/*
 * Plays one UI sound when the NGUI event selected by trigger arrives. The hover, press and click
 * handlers each call PlaySound only for their matching trigger value. PlaySound looks the clip up
 * by soundName among the sound assets and plays it at volume, skipping silently when no clip is
 * found.
 */
using UnityEngine;

/// <summary>
/// 界面音效: 在 trigger 指定的鼠标事件时播放资源包里的 soundName.
/// </summary>
public class GameUISoundManage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public string soundName;

    private void OnHover(bool isOver)
    {
        // A hover message with false means the pointer left, so OnMouseOut is served by this
        // handler.
        if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
        {
            PlaySound();
        }
    }

    private void OnPress(bool isPressed)
    {
        // A release arrives as OnPress(false), so OnRelease shares this handler with OnPress.
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
        {
            PlaySound();
        }
    }

    private void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            PlaySound();
        }
    }

    private void PlaySound()
    {
        AudioClip clip = (AudioClip)Main.assetMgr.queryConstAsset(soundName, ABdataType.Sound);
        if (clip != null)
        {
            NGUITools.PlaySound(clip, volume);
        }
    }
}
