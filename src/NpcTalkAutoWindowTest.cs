/*
 * Speech bubble kept over a GameObject each LateUpdate by projecting a point above it through the
 * main camera's viewport into the NGUI camera's space. It has two modes: ShowMsg shows one line
 * and destroys the bubble after a set time, while StartChat steps through a dialogue's lines,
 * timing each by its voice clip, then restores the NPC's facing and hands the chat id to
 * Main.chat.delChatBox. StartChat uses npcActor, so Create3DWindow must be called before it.
 */
using UnityEngine;

/// <summary>
/// NPC头顶的聊天气泡(AutoWndObj): 跟随人物, 逐句显示对话(有配音按配音长度, 否则3秒), 说完交回 Main.chat.delChatBox.
/// changeDir 为 "y" 时说话的NPC先转向主角, 结束后 SetDir 转回原方向.
/// </summary>
public class NpcTalkAutoWindowTest : MonoBehaviour
{
    private UILabel msgLa;
    private Actor npcActor;
    private GameObject followObj;
    /// <summary>
    /// This is the default height above the followed object. SetFollowObj replaces it with the
    /// CharacterController height plus 0.5, so a height of 1.8 gives 2.3.
    /// </summary>
    private float modelHight = 2.2f;
    private Camera mainCamera;
    private Camera guiCamera;
    private int chatID = -1;        //-1 表示只显示一句话
    private OneDialogueInfo dialogue;
    private int curLine;
    private float showTime;
    private bool isChangeDir;
    private Vector3 saveAngle;

    private void InitData()
    {
        // The label is looked up once, on the first call from SetFollowObj or StartChat.
        if (msgLa == null)
        {
            msgLa = transform.Find("Label").GetComponent<UILabel>();
        }
    }

    public void Create3DWindow(Actor actor)
    {
        npcActor = actor;
        SetFollowObj(actor.GetObject());
    }

    //跟随物体显示一句话, time 秒后删除
    public void ShowMsg(GameObject obj, string msg, float time)
    {
        SetFollowObj(obj);
        chatID = -1;
        msgLa.text = msg;
        // Update never counts down a time of zero or less, so such a bubble stays until something
        // else removes it.
        showTime = time;
    }

    private void SetFollowObj(GameObject obj)
    {
        InitData();
        followObj = obj;
        mainCamera = Main.cameraMgr.GetMainCamera();
        guiCamera = FightUIInterface.getNGUICamera;
        CharacterController cc = obj.GetComponent<CharacterController>();
        if (cc != null)
        {
            modelHight = cc.bounds.size.y + 0.5f;
        }
    }

    public void StartChat(int chatId, int npcId, int dialogueId, string ani, string changeDir)
    {
        InitData();
        chatID = chatId;
        dialogue = ChatDataManager.GetDialogue(dialogueId);
        curLine = 0;
        if (ani != "no" && ani != string.Empty)
        {
            npcActor.aniCtrl.Play(ani);
        }
        if (changeDir == "y")
        {
            isChangeDir = true;
            saveAngle = npcActor.moveCtrl.GetTransform().eulerAngles;
            Vector3 lookdir = Main.actorMgr.GetMajor().moveCtrl.GetTransform().position - npcActor.moveCtrl.GetTransform().position;
            // Flattening y makes the NPC turn only around the vertical axis toward the major.
            lookdir.y = 0f;
            npcActor.moveCtrl.SetAngle(Quaternion.LookRotation(lookdir).eulerAngles);
        }
        NextLine();
    }

    private void NextLine()
    {
        // Ending sets showTime to 0 first so Update stops counting. It then turns the NPC back if
        // it was turned and releases the chat box.
        if (dialogue == null || curLine >= dialogue.contentlst.Count)
        {
            showTime = 0;
            SetDir();
            Main.chat.delChatBox(chatID);
            return;
        }
        msgLa.text = dialogue.contentlst[curLine];
        // The clip length returned by PlayTalk sets how long the line shows. Lines past the end of
        // the voice list, or with no playable clip, get 3 seconds.
        showTime = curLine < dialogue.voicelst.Count ? Main.audioMgr.PlayTalk(dialogue.voicelst[curLine]) : 0;
        if (showTime <= 0)
        {
            showTime = 3;
        }
        curLine++;
    }

    //NPC转回原来的方向
    public void SetDir()
    {
        if (isChangeDir && npcActor != null)
        {
            // The flag is cleared before the angle is restored, so repeated SetDir calls turn the
            // NPC back only once.
            isChangeDir = false;
            npcActor.moveCtrl.SetAngle(saveAngle);
        }
    }

    private void Update()
    {
        if (showTime > 0)
        {
            showTime -= Time.deltaTime;
            if (showTime <= 0)
            {
                // chatID -1 marks ShowMsg mode, which ends by destroying the bubble. In dialogue
                // mode the bubble moves on to the next line instead.
                if (chatID == -1)
                {
                    Destroy(gameObject);
                }
                else
                {
                    NextLine();
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (mainCamera != null && guiCamera != null && followObj != null)
        {
            Vector3 pos = followObj.transform.position;
            pos.y += modelHight;
            transform.position = guiCamera.ViewportToWorldPoint(mainCamera.WorldToViewportPoint(pos));
        }
    }
}
