/*
 * Describes one editable task node, whose Unity-serialized fields hold talk, camera, NPC, music,
 * scene and effect settings alongside a type value. DeepCopy makes a duplicate by letting
 * MemberwiseClone copy every field and then rebuilding the parts tied to localized text. For
 * TalkMonolog and TalkOptions nodes, each line gets a fresh language key that holds a copy of the
 * original text, so editing the copy's text leaves the source node's entries alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MainTaskNode
{
    [SerializeField] public string cameraName = string.Empty, cameraAni = string.Empty;
    [SerializeField] public string cameraType = string.Empty;

    [SerializeField] public string allNodeStr = string.Empty;

    [SerializeField] public string allNodeStr2 = string.Empty, allNodeStr3 = string.Empty;
    [SerializeField] public string id;
    [SerializeField] public float allNodeFloat;
    [SerializeField] public int allNodeint;
    [SerializeField] public int Exp;

    [SerializeField] public bool allBool;

    [SerializeField] public Vector3 npcendpos, npcangle;

    [SerializeField] public float times;
    [SerializeField] public int shakeAngle;

    [SerializeField] public bool screenAph;

    [SerializeField] public TaskNodeType type = TaskNodeType.TalkMonolog;

    [SerializeField] public MoveType movetype = MoveType.Player_Normal;

    [SerializeField] public string npcid = string.Empty, npcid1 = string.Empty, npcid2 = string.Empty;

    [SerializeField] public string npcids = string.Empty, npcids2 = string.Empty;

    [SerializeField] public string talks = string.Empty;

    /// <summary>
    /// DeepCopy rebuilds this list with fresh keys only when type is TalkMonolog; otherwise the
    /// copy shares it.
    /// </summary>
    [SerializeField] public List<OneDuihua> talkList = new List<OneDuihua>();

    [SerializeField] public SetGoodsType goodstype;
    [SerializeField] public string soundId = string.Empty;

    [SerializeField] public string ani = string.Empty;

    [SerializeField] public string nextid = string.Empty;

    [SerializeField] public float darktimes = 0.1f;

    [SerializeField] public string firstid = string.Empty;

    [SerializeField] public float Inbackspeed = 0.9f, addbackspeed = -0.005f;

    [SerializeField] public float OutBackspeed = 0.001f;
    [SerializeField] public string secondid = string.Empty;

    [SerializeField] public float speed = 2f;

    [SerializeField] public int angleSpeed = 5;

    [SerializeField] public string nodeids = string.Empty;

    [SerializeField] public string bingndids = string.Empty;

    [SerializeField] public string goodsid = string.Empty;

    [SerializeField] public string goodsnum = string.Empty;

    [SerializeField] public string troopid = string.Empty;

    [SerializeField] public float radius = 5;

    [SerializeField] public List<FriendsValue> Favorability = new List<FriendsValue>();

    [SerializeField] public AddFriendlyType addFdtype = AddFriendlyType.options;

    [SerializeField] public TalkWordType talkType = TalkWordType.bottom;

    [SerializeField] public TeamFlag zdgroup = TeamFlag.ZhengDa;

    [SerializeField] public MusicContrType musicCTtype;
    [SerializeField] public float subbackspeed = 0.005f;

    [SerializeField] public MusicPlayType musicPLtype = MusicPlayType.Loop;

    [SerializeField] public SceneName scenename;

    [SerializeField] public List<string> npcFdValues = new List<string>();

    /// <summary>
    /// DeepCopy rebuilds this list only for TalkOptions nodes with at least one option; otherwise
    /// the copy shares it.
    /// </summary>
    [SerializeField] public List<TalkOpention> optionsList = new List<TalkOpention>();

    /// <summary>
    /// DeepCopy always gives the copy its own WindowInfo, whatever the node type.
    /// </summary>
    [SerializeField] public WindowInfo windowinfo = new WindowInfo();

    [SerializeField] public ActorMoveType moveAni = ActorMoveType.XingZou;

    [SerializeField] public int WeatherID;

    [SerializeField] public SwitchOC switchoc;

    [SerializeField] public SceneModel scenemodel;

    [SerializeField] public List<string> sceneNameLst = new List<string>();
    /// <summary>
    /// DeepCopy does not rebuild these lists, nor Favorability, npcFdValues or sceneNameLst, so the
    /// original and the copy share the same list objects.
    /// </summary>
    [SerializeField] public List<NpcInit> NpcInitList = new List<NpcInit>();

    [SerializeField] public List<NpcMove> NpcMoveList = new List<NpcMove>();

    [SerializeField] public CameraEffect camEffect;
    [SerializeField] public float blurDegree = 1;
    [SerializeField] public float maxBlur = 10;
    [SerializeField] public float maxBlurDis = 1.5f;
    [SerializeField] public float minBlur = 0.1f;
    [SerializeField] public float focalSize = 0.85f;
    [SerializeField] public float aperture = 10;
    [SerializeField] public bool returnControl = false;

    public MainTaskNode DeepCopy()
    {
        // MemberwiseClone is shallow: strings and value fields can be shared, but every list and
        // class-typed field still points at this node's objects until it is replaced below.
        MainTaskNode t_retNode = (MainTaskNode) MemberwiseClone();
        // As a side effect, the editor manager's current node id is set to this node's id and
        // stays set after the call.
        TaskEdtManager.curNodeId = t_retNode.id;
        
        if (t_retNode.type == TaskNodeType.TalkMonolog)
        {
            int idx = 0;
            List<OneDuihua> t_newlist = new List<OneDuihua>();
            foreach (OneDuihua item in talkList)
            {
                // Each line's text is read from its old key and stored again under a new key from
                // GetKey(3, idx), where idx counts from 0, so three lines use 0, 1 and 2.
                string key = TaskEdtManager.GetKey(3, idx);
                string strText = Main.languageMgr.GetText(item.msgKey);
                OneDuihua t_value = item.DeepCopy();
                Main.languageMgr.AddText(key, strText);
                t_value.msgKey = key;
                t_newlist.Add(t_value);

                idx++;
            }

            t_retNode.talkList = t_newlist;
        }

        WindowInfo info = new WindowInfo();
        info = windowinfo.DeepCopy();
        t_retNode.windowinfo = info;

        if (t_retNode.type == TaskNodeType.TalkOptions && optionsList.Count>0)
        {

            int index = 0;
            List<TalkOpention> t_newlst = new List<TalkOpention>();
            foreach (TalkOpention item in optionsList)
            {
                TalkOpention t_talkOption=item.DeepCopy();
                string strText = Main.languageMgr.GetText(t_talkOption.TalkKey);
                // Option keys use index + 1, so two options use 1 and 2, and the text is
                // registered under the new key just as for monolog lines.
                string key = TaskEdtManager.GetKey(3, index+1);
                Main.languageMgr.AddText(key, strText);
                t_talkOption.TalkKey = key;
                t_newlst.Add(t_talkOption);

                index++;
            }

            t_retNode.optionsList = t_newlst;
        }

        return t_retNode;
    }
}
