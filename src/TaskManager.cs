/*
 * Runs scripted story tasks: chains parsed elsewhere are loaded by big task id, and separate lists
 * hold the active and finished save entries. StartTask checks "task-part" ids with CheckTaskId,
 * sets thisTask and thispart, and StartTaskPart puts the game into Talking state before starting
 * the first node. Each node goes to the shared handler registered for its type; handlers call
 * GoNext, which starts the next node, waits for parallel branches listed in RelyNodeid, or ends
 * the part through ExitTaskPart. ExitTaskPart updates the save lists, queues the next parts and
 * resets state, then clears thisTask and thispart. Update polls skip input, ticks the per-frame
 * handlers and passes active entries that have conditions to TriggerGame. getTaskData and
 * setTaskData move this state to and from an archive, and the done/current/future lists feed
 * StoryResManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskManager
{
    /// <summary>
    /// True while a part with nodes is running. It is set in StartTaskPart and cleared in
    /// ResetTaskStatus and Clear, and it enables skip polling in Update.
    /// </summary>
    public bool taskStatus;

    /// <summary>
    /// Shared skip state. The value is none, portionBreak (space inside a concurrent section) or
    /// allBreak (breakStoryReceive). AddTaskList reads it to stop registering per-frame handlers.
    /// </summary>
    public BreakTaskState breakTaskCs;

    /// <summary>
    /// Chain of the running part. It is set in StartTask and nulled at the end of ExitTaskPart, so
    /// the methods that read it only work while a part is active.
    /// </summary>
    private TaskChain thisTask;

    /// <summary>
    /// Part being played. FindTaskNodeOne returns null while it is null.
    /// </summary>
    private MainTaskData thispart;

    /// <summary>
    /// Last node started by StartTaskNode. GoNext checks its type, not the finished node's, to
    /// decide whether to launch concurrent branches.
    /// </summary>
    private MainTaskNode thisnode;

    /// <summary>
    /// Handler of the most recently started node. AddTaskList adds this field to taskList, so
    /// StartTaskNode assigns it before that call.
    /// </summary>
    private Task task;

    /// <summary>
    /// Chooses which of the three rely lists getRelyIdList returns. SetTaskType sets it from the
    /// big task id range.
    /// </summary>
    private tasktype curTaskType;

    /// <summary>
    /// Only the declaration is in this class. Nothing here reads or writes it.
    /// </summary>
    public string curid;

    /// <summary>
    /// Big task id string mapped to its TaskChain, filled by AddTaskChain. The Hashtable indexer
    /// yields null for an unknown key.
    /// </summary>
    private System.Collections.Hashtable htTaskChain = new System.Collections.Hashtable();
    
    /// <summary>
    /// Node type mapped to one shared handler instance, so every node of a type reuses the same
    /// object.
    /// </summary>
    private System.Collections.Hashtable htTask = new System.Collections.Hashtable();
    
    /// <summary>
    /// When non-empty at part start, the part resumes from this node instead of the first one. It
    /// is cleared after use.
    /// </summary>
    public string curNodeId = string.Empty;

    private TriggerGame triggergame;

    /// <summary>
    /// NPC id remembered by SetQiYuClikNpc. It is removed from hideNpcIdList when the part
    /// finishes.
    /// </summary>
    private string curClikQiyuNpc;

    /// <summary>
    /// Pending part ids of Rely-type parts, one list per task category (main, side, other). A Rely
    /// part only queues its successor once none of its relation ids remain here.
    /// </summary>
    private List<string> zhuRelyTaskid = new List<string>();

    private List<string> zhiRelyTaskid = new List<string>();

    private List<string> qiRelyTaskid = new List<string>();

    /// <summary>
    /// Node ids of parallel branches still running. GoNext only continues past a branch node after
    /// all its listed siblings have been removed.
    /// </summary>
    private List<string> RelyNodeid = new List<string>();

    /// <summary>
    /// Active save entries. getSavedata appends here for type 1, DelTaskId and DelMutexTask remove,
    /// and Update polls the ones that have conditions.
    /// </summary>
    private List<TaskSaveData> cunTaskData = new List<TaskSaveData>();

    /// <summary>
    /// Finished save entries. CheckTaskId uses them to refuse restarting a completed first part.
    /// </summary>
    private List<TaskSaveData> finishTaskdata = new List<TaskSaveData>();

    private List<string> hideNpcIdList = new List<string>();

    /// <summary>
    /// Only handlers that need per-frame Update calls are kept here; AddTaskList adds them and
    /// DelTaskList removes them.
    /// </summary>
    private List<Task> taskList = new List<Task>();//正执行任务列表

    public ChecktaskCondition checkCondition = new ChecktaskCondition();

    public UpdateTaskUI updateUI = new UpdateTaskUI();

    //临时
    private int tasklstLen = 0;

    /// <summary>
    /// Count cache used by the condition loop in Update. The removal methods refresh it.
    /// </summary>
    private int cunTaskLen;

    /// <summary>
    /// Major actor, fetched in EnterScene. CheckFight refuses every task until it is set, and
    /// StartTaskPart stops its movement.
    /// </summary>
    private Actor zhujiao;

    /// <summary>
    /// True while concurrent branches run. Space then performs a portion skip instead of skipping
    /// one line.
    /// </summary>
    private bool isInConcurrent = false;

    /// <summary>
    /// One-shot permission to start a task during a fight. CheckFight resets it after any passing
    /// check.
    /// </summary>
    public bool ignoreFight = false;

    /// <summary>
    /// Scratch chain used while computing the preload lists.
    /// </summary>
    private TaskChain curAddTask;

    /// <summary>
    /// Gates condition polling in Update. It is turned off when a part starts and restored by
    /// ResetTaskStatus, Clear, or a missing node.
    /// </summary>
    public bool fightConditionCheck = true;

    /// <summary>
    /// Cooldown in seconds between two skip inputs.
    /// </summary>
    private float delayTime = 0.4f;

    //临时变量
    private List<TaskPosAreaData> CubeZhiTaskCSLst = new List<TaskPosAreaData>();  

    /// <summary>
    /// Preload bookkeeping, each entry holding a big id and its part ids. The done, current and
    /// future lists are passed together to StoryResManager by YuJiaZai.
    /// </summary>
    private List<TaskStoryParam> doneParamTaskLst = new List<TaskStoryParam>();

    private List<TaskStoryParam> curParamTaskLst = new List<TaskStoryParam>();

    private List<TaskStoryParam> futureParamTaskLst = new List<TaskStoryParam>();


    /// <summary>
    /// Registers one handler per node type. StartTaskNode skips nodes whose type is missing here,
    /// and Hashtable.Add throws on a duplicate key.
    /// </summary>
    public TaskManager()
    {
        triggergame = new TriggerGame();
        breakTaskCs = new BreakTaskState();
        //任务执行对象
        htTask.Clear();
        htTask.Add(TaskNodeType.Talk, new TalkTask());//答话
        htTask.Add(TaskNodeType.TalkOptions, new TalkOptionTask());//选话
        htTask.Add(TaskNodeType.Cam, new CameraTask());//镜头
        htTask.Add(TaskNodeType.InitNpc, new InitActorTask());
        htTask.Add(TaskNodeType.Move, new ActorMoveTask());
        htTask.Add(TaskNodeType.HideNpc, new HideActorTask());
        htTask.Add(TaskNodeType.screenOrtime, new ScreenOrTimeTask());//时间
        htTask.Add(TaskNodeType.ShowNpc, new ShowNpcTask());
        htTask.Add(TaskNodeType.switchGroup, new ChangeTeamTask());
        htTask.Add(TaskNodeType.friendjudge, new FriendlyCompareTask());	//好感对比
        htTask.Add(TaskNodeType.OpenAi, new ChangeAITask());
        htTask.Add(TaskNodeType.Concurrent, new ConCurrent());
        htTask.Add(TaskNodeType.JumpPart, new TiaozhuanPart());
        htTask.Add(TaskNodeType.goods, new GoodsTask());
        htTask.Add(TaskNodeType.animation, new AnimationTask());
        htTask.Add(TaskNodeType.weather, new WeatherTask());
        htTask.Add(TaskNodeType.sceneJump, new SceneJumpTask());
        htTask.Add(TaskNodeType.quit, new QuitTask());
        htTask.Add(TaskNodeType.shakeHead, new ShakeHeadTask());
        htTask.Add(TaskNodeType.music, new MusicTask());
        htTask.Add(TaskNodeType.npcCamera, new NpcCameraTask());
        htTask.Add(TaskNodeType.sceneState, new SceneOpenStateTask());
        htTask.Add(TaskNodeType.modelControl, new ModelControlTask());
        htTask.Add(TaskNodeType.fightBlock, new FightBlokTask());
        htTask.Add(TaskNodeType.CameraEffect, new JingShenTask());
        htTask.Add(TaskNodeType.ShowHideItems, new ShowHideItemsTask());
        htTask.Add(TaskNodeType.InitTeam, new InitTeamTask());
        htTask.Add(TaskNodeType.NpcFollow, new NpcFollowTask());
        htTask.Add(TaskNodeType.Answer, new AnswerTask());
        htTask.Add(TaskNodeType.Talk2, new NewTalkTask());
        htTask.Add(TaskNodeType.Save, new SaveTask());
    }

    // 将TaskExcel解析的故事树装载进TaskManager
    public void AddTaskChain(List<BigTaskData> i_taskList)
    {
        // Hashtable.Add throws if a big task id is loaded twice, or if one chain holds two parts
        // with the same id.
        foreach (BigTaskData tbigdata in i_taskList)
        {
            TaskChain tempTask = new TaskChain();

            tempTask.bigTaskData = tbigdata;

            if (tbigdata.allParts.Count > 0)
            {
                foreach (MainTaskData mdata in tbigdata.allParts)
                {
                    // Parts are indexed by id so that CheckTaskId, getPartObj and getOnePartData
                    // can look them up directly.
                    tempTask.arrCurTaskPart.Add(mdata.id, mdata);
                }
            }

            htTaskChain.Add(tbigdata.id, tempTask);
        }
    }

    //入场景执行
    public void EnterScene()
    {
        if (hideNpcIdList != null)
        {
            hideNpcIdList.Clear();
        }

        // Must run before any task starts: CheckFight and StartTaskPart depend on the major actor.
        zhujiao = Main.actorMgr.GetMajor();
        
        fightConditionCheck = true;

        checkCondition.CheckSceneCondition();

        // Expects the scene to contain this object with a "Story" child. Otherwise the transform
        // access throws.
        Transform TaskPosParent = GameObject.Find("10_DesignLevel").transform.Find("Story");
        TaskPosAreaData[] arrTaskZhiXianPos = TaskPosParent.GetComponentsInChildren<TaskPosAreaData>();

        CubeZhiTaskCSLst.Clear();

        // Keeps each area that lists at least one id whose first segment falls in the side task
        // range. The break adds an area once even when several of its ids match, e.g. ids
        // ["a-1","b-2"] with only b in range still add it once.
        foreach (TaskPosAreaData TempTaskPos in arrTaskZhiXianPos)
        {
            foreach (string s in TempTaskPos.taskid)
			{
				string[] taskStr = s.Split('-');
				if(taskStr.Length == 0)
					continue;
				
                int iTaskId = GameData.ReadInt(taskStr[0]);
                if (iTaskId < TaskConfigure.zhiTaskIdMin || iTaskId > TaskConfigure.zhiTaskIdMax)
				{
                    continue;
				}

                CubeZhiTaskCSLst.Add(TempTaskPos);
				break;
            }
        }


        // Rebuilds the minimap markers from the active entries after scene load.
        List<MiniMapTaskPos> tempPosList = new List<MiniMapTaskPos>();
        foreach (TaskSaveData tempdata in cunTaskData)
        {
            MiniMapTaskPos temppos = new MiniMapTaskPos();
            temppos.Pos = new Vector3(tempdata.posX, tempdata.posY, tempdata.posZ);
            temppos.sceneName = tempdata.sceneNameStr;
            temppos.TaskId = GameData.ReadInt(tempdata.taskid);
            temppos.PartId = GameData.ReadInt(tempdata.partid);
            tempPosList.Add(temppos);
        }
        updateUI.TaskPrompt(tempPosList);

        // Passing null skips the single-entry step and only rescans NPC and area markers for the
        // new scene.
        UpdateMiniUIPrompt(null);

        updateUI.UpdateTaskPromt();

        // Entering this scene requests task 101 part 1010, which still has to pass the normal
        // checks in StartTask.
        if (Application.loadedLevelName == SceneName.TianRenJiaoZongTan.ToString())//进入天人教总坛，自动选股天人推演
        {
            List<string> idlist = new List<string>();
            idlist.Add("101-1010");
            StartTask(idlist);
        }
    }

    //任务数据和状态
    public void setTaskData(TaskArchive tdata)
    {
        // Wipes the current lists first so that loading never merges with the previous session.
        Clear(); //清除目前的任务数据 包括触发的行为 以及他们的传递数据
        if (tdata == null)
        {
            // No archive means a new game: task 101 part 1010 is seeded as the only active entry.
            string taskid = "101";
            string partid = "1010";
            getSavedata(taskid, partid, 1);

            Main.SceneOpenMgr.InitState();
        }
        else
        {
            // The archive's lists are taken by reference, so later changes here also change that
            // archive object.
            cunTaskData = tdata.taskSave;
            zhuRelyTaskid = tdata.mainRely;
            zhiRelyTaskid = tdata.subRely;
            qiRelyTaskid = tdata.advRely;
            finishTaskdata = tdata.finshTask;
            hideNpcIdList = tdata.hideNpcLst;
            if (hideNpcIdList == null)
            {
                hideNpcIdList = new List<string>();
            }

            Main.chat.SetFinishChatID(tdata.finishChatIdLst);
            Main.SceneOpenMgr.SetSceneLst(tdata.sceneStateLst);
        }

        // Rebuilds the preload lists from the restored active entries.
        AddCurStartData();
    }

    //改变
    public void Update()
    {
        if (taskStatus)
        {
            // The cooldown only counts while a part runs. Once it reaches 0, the next click or
            // space triggers one skip and resets it to 0.4, e.g. a space press 0.1s after a skip
            // is ignored.
            delayTime -= Time.deltaTime;
            if (delayTime <= 0f)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    delayTime = 0.4f;
                    BreakStory("leftmouse");
                }
                else if (Input.GetKeyDown(KeyCode.Space))
                {
                    delayTime = 0.4f;
                    BreakStory("space");
                }
            }
        }

        // The loop condition re-reads tasklstLen, which DelTaskList updates, so a handler that
        // removes itself during Update shrinks the bound.
        tasklstLen = taskList.Count;
        for (int i = 0; i < tasklstLen; i++)
        {
            taskList[i].Update();
        }

        // Conditions of active entries are only evaluated while no part is running or starting.
        if (triggergame != null && fightConditionCheck)
        {
            cunTaskLen = cunTaskData.Count;
            for (int i = 0; i < cunTaskLen; i++)
            {
                if (cunTaskData[i].conditions.Count > 0)
                {
                    triggergame.Update(cunTaskData[i]);
                }
            }
        }
    }

    // 跳过
    private void BreakStory(string type)
    {
        // Skipping is never allowed while the player must choose an option.
        if (FightUIInterface.talkWindow.GetTalkType() == TalkWindowType.option)
        {
            return;
        }

        // Left mouse only skips the current line of an open talk window.
        if (type == "leftmouse" && FightUIInterface.talkWindow.gameObject.activeSelf)
        {
            // 任务对话可以跳过
            FightUIInterface.talkWindow.BreakOneTalk();
        }
        else if (type == "space")
        {
            // 茶馆的对话中，存在对话跳过
            if (!isInConcurrent && FightUIInterface.talkWindow.gameObject.activeSelf)
            {
                FightUIInterface.talkWindow.BreakOneTalk();
            }

            // Space inside a concurrent section performs a portion skip once: it marks the break,
            // ends the talk and stops the camera animation. GoNext ends this skip when all
            // branches have joined.
            if (isInConcurrent && breakTaskCs.getBreakType() == BreakTaskType.none)
            {
                breakTaskCs.SetBreakType(BreakTaskType.portionBreak);
                if (FightUIInterface.talkWindow.gameObject.activeSelf)
                {
                    // 跳过对话
                    FightUIInterface.talkWindow.BreakTalk();
                }

                // 跳过摄像机
                Main.cameraMgr.StopCameraAni();
                Main.cameraMgr.BreakCameraAni();
            }
        }
    }

    private void EndBreakStory()
    {
        // Clears the skip and points the camera back at the major actor, with argument 3.
        breakTaskCs.SetBreakType(BreakTaskType.none);
        Actor zhujiao = Main.actorMgr.GetMajor();
        Main.cameraMgr.mainCameraCS.SetNpcCamera(zhujiao.moveCtrl.GetTransform(), 3);
    }

    /// <summary>
    /// A true result requests a full skip. AddTaskList then registers no per-frame handlers until
    /// the break type is reset.
    /// </summary>
    private void breakStoryReceive(bool rs)
    {
        if (rs)
        {
            if (FightUIInterface.talkWindow.GetTalkType() == TalkWindowType.option)
            {
                return;
            }

            breakTaskCs.SetBreakType(BreakTaskType.allBreak);
            if (FightUIInterface.talkWindow.gameObject.activeSelf)
            {
                FightUIInterface.talkWindow.BreakTalk();
            }

            Main.cameraMgr.StopCameraAni();
            Main.cameraMgr.BreakCameraAni();
        }
    }

    // 判断是否有任务
    public bool CheckWhetherTask(List<string> idlist)
    {
        // Returns true if any listed "task-part" id could start now. The fight check runs first
        // and consumes ignoreFight.
        if (!CheckFight())
        {
            return false;
        }

        foreach (string ss in idlist)
        {
            string[] str = ss.Split('-');
            if (CheckTaskId(str))
            {
                return true;
            }
        }
        return false;
    }

    private bool CheckFight()
    {
        if (zhujiao == null)
        {
            return false;
        }

        // During a fight only a task allowed through ignoreFight may start.
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Fighting && !ignoreFight)
        {
            return false;
        }
        // Reset after every passing check, so the permission covers one call.
        ignoreFight = false;

        return true;
    }

    // 判断能否开启这段剧情
    private bool CheckTaskId(string[] tpid)
    {
        // Expects a split "task-part" id. A single segment cannot name a part.
        if (tpid.Length < 2)
        {
            return false;
        }

        if (!htTaskChain.Contains(tpid[0]))
        {
            return false;
        }

        TaskChain tempTask = (TaskChain)htTaskChain[tpid[0]];
        if (tempTask == null)
        {
            Debug.LogError("not have Task Id:" + tpid[0].ToString());
            return false;
        }

        // The Hashtable indexer returns null for an unknown part id, which the next check catches.
        MainTaskData tempData = (MainTaskData)tempTask.arrCurTaskPart[tpid[1]];
        if (tempData == null)
        {
            Debug.LogError("not have Part Id:" + tpid[1].ToString());
            return false;
        }

        // 不在当前活动任务列表中
        // 如果当前剧情不是子类型剧情
        if (!CheckCunDang(tpid[0], tpid[1]))
        {
            // 如果是子类型剧情
            if (tempData.firstPart)
            {
                // 检查该子类型剧情是否已经完成
                if (CheckFinishTask(tpid[0], tpid[1]))
                {
                    return false;
                }
                else
                {
                    // 检查子类型剧情的条件，条件满足则继续
                    if (!checkCondition.CheckCd(tempData.conditionId))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (!checkCondition.CheckCd(tempData.conditionId))
            {
                return false;
            }
        }

        return true;
    }

    public void StartTask(List<string> idlist)
    {
        foreach (string ss in idlist)
        {
            string[] str = ss.Split('-');
            // Ids must have exactly two segments, e.g. "101-1010". Others are skipped.
            if (str.Length != 2)
            {
                continue;
            }

            // 如果条件ok
            if (CheckTaskId(str))
            {
                thisTask = (TaskChain)htTaskChain[str[0]];
                thispart = (MainTaskData)thisTask.arrCurTaskPart[str[1]];
                SetTaskType(str[0]);
                // Condition polling stops while the part runs; ResetTaskStatus turns it back on.
                fightConditionCheck = false;
                StartTaskPart(str[0], str[1]);
                // Only the first startable id in the list is played.
                break;
            }
        }
    }

    //类型判断一下调用那个
    public void GoNext(string curnodeid, string nextid, bool i_bAutoSave = false)
    {
        // "-1" ends the whole story sequence without going through ExitTaskPart.
        if (nextid == "-1")
        {
            //任务全部结束
            if (int.Parse(thisTask.bigTaskData.id) > 800)
            {
                getSavedata(thisTask.bigTaskData.id, thispart.id, 2);
            }
            ResetTaskStatus();
            updateUI.UpdateTaskPromt();
            return;
        }

        //part是不是要结束的结束掉不删除 
        MainTaskNode mtn = FindTaskNodeOne(curnodeid);//节点完成

        string nextNodeId = string.Empty;
        string endPartId = string.Empty;
        int iNextID = 0;

        // A numeric next id inside the main node range is a node. Any other value is treated as a
        // part id and passed to ExitTaskPart, which forwards it to NextTaskOrPart.
        if (nextid != string.Empty)
        {
            iNextID = int.Parse(nextid);
            if (iNextID >= TaskConfigure.zhuNodeIdMin && iNextID <= TaskConfigure.zhuNodeIdMax)
            {
                nextNodeId = nextid;
            }
            else
            {
                endPartId = nextid;
            }
        }

        // Branch join, e.g. branches 3 and 4 both list "3-4". Starting 3 adds 3 and 4 to
        // RelyNodeid; finishing 3 removes it but 4 is pending, so GoNext returns; finishing 4
        // leaves none and continues.
        if (mtn.nodeids != string.Empty)//合并
        {
            RelyNodeid.Remove(mtn.id);
            string[] str = mtn.nodeids.Split('-');
            foreach (string ss in str)
            {
                //还有依赖不继续
                if (RelyNodeid.Contains(ss))
                {
                    return;
                }
            }
            //发现依赖数目为0，是同事转接结束 后面就不可以跳过
            if (RelyNodeid.Count == 0)
            {
                if (breakTaskCs.getBreakType() == BreakTaskType.portionBreak)
                {
                    EndBreakStory();
                }
                isInConcurrent = false;
            }
        }
        
        // Order of choice: explicit next node, explicit next part, concurrent launch of the listed
        // branch nodes, the node's own next id, and finally the end of the part with the requested
        // autosave.
        if (nextNodeId != string.Empty)
        {
            StartTaskNode(nextNodeId);
        }
        else if (endPartId != string.Empty)
        {
            ExitTaskPart(endPartId, false);
        }
        else if (thisnode.type == TaskNodeType.Concurrent)
        {
            isInConcurrent = true;
            StartTaskNode(mtn.bingndids);
        }
        else if (mtn.nextid != string.Empty)
        {
            StartTaskNode(mtn.nextid);
        }
        else
        {
            ExitTaskPart(string.Empty, i_bAutoSave);
        }
    }

    //退出和下一个
    public void ExitTaskPart(string i_strNextPartID, bool i_bAutoSave = false)
    {
        // Moves this part's active entry to the finished list, or records it as finished if it was
        // not active.
        DelTaskId(thispart.id);
        // Mutex parts remove the sibling parts named in relationid from the active list before
        // queueing the successor.
        if (thispart.parttype == PartType.Mutex)
        {
            string[] id = thispart.relationid.Split('-');
            foreach (string ss in id)
            {
                DelMutexTask(ss);
            }

            //下一个任务(或着任务链)
            NextTaskOrPart(i_strNextPartID);
        }
        else if (thispart.parttype == PartType.Rely)
        {
            // Rely parts drop their own id and queue the successor only when no relation id is
            // still pending. E.g. with relationid "A-B", finishing A while B is pending queues
            // nothing; finishing B then queues the next part.
            DelRelyId(thispart.id);
            string[] id = thispart.relationid.Split('-');
            bool bExistDepend = false;
            for (int i = 0; i < id.Length; ++i)
            {
                if (getRelyIdList().Contains(id[i]))
                {
                    bExistDepend = true;
                    break;
                }
            }

            if (!bExistDepend)
            {
                NextTaskOrPart(i_strNextPartID);
            }
        }
        else
        {
            NextTaskOrPart(i_strNextPartID);
        }

        ResetTaskStatus();

        Main.audioMgr.SetEndTaskSoundVolume();

        // Must run before thisTask and thispart are cleared at the end of this method.
        AddDoneTask(thispart);

        // Fixed ids: finishing part 1010 of task 101 shows the "roleMove" prompt.
        if (thispart.id == "1010" && thisTask.bigTaskData.id == "101")
        {
            Main.xinshouMgr.ShowPromptWindow("roleMove");
        }

        //门派大比 出队伍列表
        if (thisTask.bigTaskData.id == "142")
        {
            if (thispart.id == "1151" || thispart.id == "1152" || thispart.id == "1153"
                || thispart.id == "1154" || thispart.id == "1155" || thispart.id == "1156")
            {
                FightUIInterface.uiInterface.OpenGameZhiZuoQun(FightUIInterface.uiInterface.gameObject);
            }
        }

        // Only big task ids up to zhiTaskIdMax (main and side tasks) refresh the condition state
        // of the active entries.
        if (GameData.ReadInt(thisTask.bigTaskData.id) <= TaskConfigure.zhiTaskIdMax)
        {
            //将当前任务状态更新。如果已经存在，就会更新；如果不存在，就会加入。
            checkCondition.CheckPastTask(cunTaskData);
        }

        updateUI.UpdateTaskPromt();

        // Autosave runs after the lists and UI have been updated, so the save holds the new state.
        if (i_bAutoSave)
        {
            Main.archiveMgr.AutoSave();
        }

        // Branch ids left over at part end are logged, then cleared so they cannot block the next
        // part.
        if (RelyNodeid.Count > 0)
        {
            foreach(string s in RelyNodeid)
            {
                Debug.LogError("Error Yi Lai TaskID:" + thisTask.bigTaskData.id + "->" + thispart.id + "->" + s);
            }
        }

        RelyNodeid.Clear();
        // After this, methods that read thisTask or thispart cannot run until StartTask sets them
        // again.
        thisTask = null;
        thispart = null;
    }

    private void ResetTaskStatus()
    {
        task = null;
        taskStatus = false;
        // If the camera animation reports it stopped, only the view angle is reset. Otherwise the
        // state returns to Normal and the main UI is restored.
        bool bSucceed = (Main.cameraMgr.StopCameraAni() == true);
        if (bSucceed)
        {
            NearCamera.ResetViewAngle(-1);
        }
        else
        {   
            Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
            FightUIInterface.uiInterface.ShowMiniMap();
            FightUIInterface.SetMainWindow(true);
            FightUIInterface.UpdataPlayMsg(UIUpdateDataType.All, 0);
            FightUIInterface.CurrentTaskStates(taskStatus);
        }

        // Restores everything StartTaskPart switched off: random behaviour, condition polling,
        // skip state, concurrent mode and depth of field.
        Main.actorMgr.SetRandProState(true);
        fightConditionCheck = true;
        breakTaskCs.SetBreakType(BreakTaskType.none);
        isInConcurrent = false;
        // 开启DOF
        Main.cameraMgr.OpenOrCloseDOFC(true);
    }

    //开始当前part
    private void StartTaskPart(string taskid, string partid)
    {
        // On the first start of a Rely part (its own id not yet pending), every relation id is
        // registered. E.g. "A-B" adds A and B, so a later start of B finds it pending and adds
        // nothing.
        if (thispart.parttype == PartType.Rely)
        {
            if (!(getRelyIdList().Contains(thispart.id)))
            {
                string[] id = thispart.relationid.Split('-');
                for(int i = 0; i < id.Length; ++i)
                {
                    AddRelyId(id[i]);
                }
            }

            if (thispart.relationid == string.Empty)
            {
                Debug.LogError("mei you tian xie yilai id");
            }
        }

        //part动作开始
        if (thispart.allNodes.Count > 0)
        {
            taskStatus = true;
            // 清除当前目标
            Main.actorMgr.SetSelectedActor(null);
            Main.chat.ClearChatBox();
            //故事状态
            Main.stateMgr.setCurrState(GameStateManager.GameState.Talking);
            Main.MouseSet.ChangeMousesor(MouseType.Default);
            FightUIInterface.CurrentTaskStates(taskStatus);
            NearCamera.FinishViewReSet();

            // Requires EnterScene to have set the major actor.
            zhujiao.moveCtrl.StopMoving();
            
            Main.audioMgr.StopTalk();
            Main.audioMgr.SetStartTaskSoundVolume();
            //关闭自动寻路
            Main.actorMgr.StartTask();
            //关闭DoF 由于故事对话摄像机特殊设定，效果不好，而且效率很低
            Main.cameraMgr.OpenOrCloseDOFC(false);
            Main.actorMgr.SetRandProState(false);

            // 交流中要关闭小地图描线功能
            if (Main.cameraMgr.nearCameraCS != null)
            {
                Main.cameraMgr.nearCameraCS.HidenColorLine();
            }

            // Resume point from curNodeId takes precedence over the part's first node.
            if (curNodeId != string.Empty)
            {
                StartTaskNode(curNodeId);
                curNodeId = string.Empty;
            }
            else
            {
                StartTaskNode(thispart.allNodes[0].id);
            }
        }

        FightUIInterface.SetHideMainUI();
    }

    //启动每个tasknode
    private void StartTaskNode(string node)
    {
        // A node string may list several ids joined by '-'. They are started in order, which is
        // how concurrent branches launch together.
        string[] idlist = node.Split('-');
        foreach (string id in idlist)
        {
            thisnode = FindTaskNodeOne(id);

            //判断下一步的
            if (thisnode == null)
            {
                Debug.LogError("Node ID " + node + " not exist");

                fightConditionCheck = true;
                return;
            }
            else
            {
                if (thisnode.nodeids != string.Empty)
                {
                    // Only the first branch of a group registers the group. Later branches are
                    // already listed, so no id is added twice.
                    if (!RelyNodeid.Contains(thisnode.id))
                    {
                        string[] str = thisnode.nodeids.Split('-');
                        foreach (string s in str)
                        {
                            RelyNodeid.Add(s);
                        }
                    }
                }
            }

            // 检查下一步的类型任务是否已经实例化，
            if (htTask.Contains(thisnode.type))
            {
                // Must be assigned before AddTaskList, which adds this field.
                task = (Task)htTask[thisnode.type];

                AddTaskList(thisnode);

                task.Exec(thisnode);
            }
        }
    }

    // 在task中查找partid
    private MainTaskData FindTaskPart(string partid, TaskChain addTask = null)
    {
        // Linear search by part id in the given chain, or in the running chain when none is given.
        // Returns null if nothing matches.
        TaskChain tempChain = null;
        if (addTask != null)
        {
            tempChain = addTask;
        }
        else
        {
            tempChain = thisTask;
        }

        foreach (MainTaskData mt in tempChain.bigTaskData.allParts)
        {
            if (mt.id == partid)
            {
                return mt;
            }
        }
        return null;
    }

    // 在part中查找node
    private MainTaskNode FindTaskNodeOne(string nodeid)
    {
        // Searches only the current part. Returns null when no part is active, and logs an error
        // when the id is not found.
        if (thispart == null)
        {
            return null;
        }

        foreach (MainTaskNode a in thispart.allNodes)
        {
            if (a.id == nodeid)
            {
                return a;
            }
        }
        Debug.LogError("not have this Node ID: " + nodeid);
        return null;
    }

    private void SetHeadUIFalse()
    {
        FightUIInterface.SetMainWindow(false);
    }

    //nextid == 支线任务下一任务
    private void NextTaskOrPart(string nextid)
    {
        // 当启动该剧情点击了事件NPC，则把事件NPC隐藏放到这里处理
        if (curClikQiyuNpc != string.Empty)
        {
            hideNpcIdList.Remove(curClikQiyuNpc);
        }

        // Successor precedence: explicit id, the part's next id, the chain's next big task, and
        // otherwise the end of the chain.
        if (nextid != string.Empty)//下一个任务(或着任务链)
        {
            AddTaskId(nextid);
        }
        else if (thispart.nextid != string.Empty)//下一个part
        {
            AddTaskId(thispart.nextid);
        }
        else if(thisTask.bigTaskData.nextid != string.Empty)//任务链下一个任务
        {
            AddTaskId(thisTask.bigTaskData.nextid);
        }
        else//没有下一个任务
        {
            // 如果是可回溯的并且完成了，就把数据全部清零
            if (thisTask.bigTaskData.loop)
            {
                finishTaskdata.RemoveAll(obj => obj.taskid == thisTask.bigTaskData.id);
            }

            Debug.Log("you xi jie su");
        }

        if (cunTaskData.Count > 0)
        {
            Debug.Log("cunTaskData.Count:" + cunTaskData.Count + "   Task:" + cunTaskData[0].taskid + "   Part:" + cunTaskData[0].partid);
        }
    }

    // 判断是否显示带NPCMODEL的UI
    public bool IsShowTalkUI(string id, string nid)
    {
        // Returns false for empty ids, and false as soon as node id turns out to be a branch node.
        // Otherwise it returns true when nid is a Talk node or an option node that adds
        // friendliness by options.
        bool showui = false;
        if (id == string.Empty || nid == string.Empty)
        {
            return false;
        }

        foreach (MainTaskNode ntdata in thispart.allNodes)
        {
            if (ntdata.id == id)
            {
                if (ntdata.nodeids != string.Empty)
                {
                    return false;
                }
            }

            if (ntdata.id == nid)
            {
                if (ntdata.type == TaskNodeType.Talk)
                {
                    showui = true;
                }
                // 如果没有NPC，而是玩家对话框选项，也需要显示好感度
                else if (ntdata.type == TaskNodeType.TalkOptions && ntdata.addFdtype == AddFriendlyType.options)
                {
                    showui = true;
                }
            }
        }

        if (showui)
        {
            return true;
        }

        return false;
    }

    // 检查下一个是否是NewTalk
    public bool CheckNextTalk2(string id)
    {
        // FindTaskNodeOne logs an error and returns null for an unknown id, which makes this
        // false.
        MainTaskNode mtn = FindTaskNodeOne(id);
        if(mtn != null && mtn.type == TaskNodeType.Talk2)
        {
            return true;
        }
        
        return false;
    }

    
    //是否已经存在当前任务
    private bool CheckCunDang(string id, string partid)
    {
        // Linear match on both ids in the active list.
        foreach (TaskSaveData data in cunTaskData)
        {
            if (data.taskid == id && data.partid == partid)
            {
                return true;
            }
        }

        return false;
    }

    private void SetTaskType(string id)
    {
        // int.Parse throws for a non-numeric id. Ids outside both the main and side ranges count
        // as adventure tasks.
        int iId = int.Parse(id);
        if (iId >= TaskConfigure.zhuTaskIdMin && iId <= TaskConfigure.zhuTaskIdMax)
        {
            curTaskType = tasktype.mainTask;
        }
        else if (iId >= TaskConfigure.zhiTaskIdMin && iId <= TaskConfigure.zhiTaskIdMax)
        {
            curTaskType = tasktype.branchTask;
        }
        else
        {
            curTaskType = tasktype.AdventureTask;
        }
    }

    private List<string> getRelyIdList()
    {
        if (curTaskType == tasktype.mainTask)
        {
            return zhuRelyTaskid;
        }
        else
        if (curTaskType == tasktype.branchTask)
        {
            return zhiRelyTaskid;
        }
        else
        {
            return qiRelyTaskid;
        }
    }

    // 添加存档
    private void AddTaskId(string tid)
    {
        // Each '-' separated segment whose length equals tasklen is a big task id, which activates
        // that chain's first part. Any other segment is a part id of the running chain.
        string[] strlist = tid.Split('-');
        foreach (string s in strlist)
        {
            if (s.Length == TaskConfigure.tasklen)
            {//开启新的任务
                string pid = ((TaskChain)htTaskChain[s]).bigTaskData.allParts[0].id;
                getSavedata(s, pid, 1);
            }
            else
            {
                getSavedata(thisTask.bigTaskData.id, s, 1);
            }
        }
    }

    private void DelMutexTask(string id)
    {
        // The break is required because the list is changed inside the foreach. Only the first
        // matching entry is removed.
        foreach (TaskSaveData data in cunTaskData)
        {
            if (data.taskid == thisTask.bigTaskData.id && data.partid == id)
            {
                cunTaskData.Remove(data);
                cunTaskLen = cunTaskData.Count;
                updateUI.removePromptTask(data.taskid, id);
                break;
            }
        }
    }

    private void DelTaskId(string id)
    {
        bool delstatus = false;
        // Moves the first matching active entry into the finished list, without duplicating an
        // existing finished record.
        foreach (TaskSaveData data in cunTaskData)
        {
            if (data.taskid == thisTask.bigTaskData.id && data.partid == id)
            {
                cunTaskData.Remove(data);
                cunTaskLen = cunTaskData.Count;
                if (!CheckFinishTask(data.taskid, data.partid))
                {
                    finishTaskdata.Add(data);
                }
                updateUI.removePromptTask(data.taskid, id);

                delstatus = true;
                break;
            }
        }

        // A part finished without an active entry is still recorded as finished.
        if (!delstatus)
        {
            getSavedata(thisTask.bigTaskData.id, id, 2);
            updateUI.removePromptTask(thisTask.bigTaskData.id, id);
        }
    }

    //保存文件记录type 1cundang 2 已经结束
    private void getSavedata(string taskid, string partid, int type)
    {
        // An entry that is already active is never added again, whatever the type. Type 1 appends
        // to the active list and any other type to the finished list.
        if (CheckCunDang(taskid, partid))
        {
            return;
        }

        TaskSaveData saveOneData = new TaskSaveData();
        saveOneData.taskid = taskid;
        saveOneData.partid = partid;

        BigTaskData tbigdata = getBigtaskObj(taskid);
        // Unknown task or part ids log an error and add nothing.
        if (tbigdata == null)
        {
            Debug.LogError(Main.languageMgr.GetText("noId") + taskid);
            return;
        }

        saveOneData.taskMsg = Main.languageMgr.GetText(tbigdata.des);
        saveOneData.taskTitle = Main.languageMgr.GetText(tbigdata.name);


        MainTaskData mtdata = getPartObj(taskid, partid);

        if (mtdata == null)
        {
            Debug.LogError(Main.languageMgr.GetText("noId") + taskid + "-" + partid);
            return;
        }
        // A zero trigger position leaves the entry's coordinates at their defaults.
        if (mtdata.triggerPos != Vector3.zero)
        {
            saveOneData.posX = mtdata.triggerPos.x;
            saveOneData.posY = mtdata.triggerPos.y;
            saveOneData.posZ = mtdata.triggerPos.z;
        }
        saveOneData.sceneNameStr = mtdata.sceneStr;

        saveOneData.conditions = (List<FightCondition>)Main.DeepClone(mtdata.condition);
        saveOneData.sceneName = mtdata.sceneName;
        saveOneData.conditionId = mtdata.conditionId;
        saveOneData.tishi = mtdata.changeSceneTishi;

        string des = Main.languageMgr.GetText(mtdata.des);

        string title = Main.languageMgr.GetText(mtdata.name);


        // When the part text is empty or one of the listed marker strings, the text comes from the
        // finished record of the running part (thisTask/thispart), not from taskid/partid.
        if ((des.Trim() == string.Empty || des == "BAD KEY" || des == "INIT FAIL")
            && thisTask != null && thispart != null)
        {
            TaskSaveData tempData = GetFinishTaskData(thisTask.bigTaskData.id, thispart.id);
            if (tempData != null)
            {
                saveOneData.partMsg = tempData.partMsg;
                saveOneData.partTitle = tempData.partTitle;
            }
        }
        else
        {
            saveOneData.partMsg = des;
            saveOneData.partTitle = title;
        }

        if (type == 1)
        { cunTaskData.Add(saveOneData); }
        else
        {
            finishTaskdata.Add(saveOneData);
        }

        UpdateMiniUIPrompt(saveOneData);
    }

    private void UpdateMiniUIPrompt(TaskSaveData data)
    {
        // With data, adds a marker unless one already exists for that task and part. Then it
        // always rescans NPCs and areas.
        if (data != null)
        {
            int iTaskId = GameData.ReadInt(data.taskid);
            int iPartId = GameData.ReadInt(data.partid);
            if (!updateUI.FindPromptTask(iTaskId, iPartId))
            {
                MiniMapTaskPos guidePos = new MiniMapTaskPos();
                guidePos.Pos = new Vector3(data.posX, data.posY, data.posZ);
                guidePos.sceneName = data.sceneNameStr;
                guidePos.TaskId = iTaskId;
                guidePos.PartId = iPartId;
                updateUI.addPromptTask(guidePos);
            }
        }

        // 加上场景中NPC身上的任务指引
        ArrayList npclist = Main.actorMgr.GetAllTriggerTaskActors();
        foreach (Actor tempActor in npclist)
        {
            GameObject obj = tempActor.GetObject();
            if (obj != null)
            {
                ActorTriggerTask tempCS = obj.GetComponent<ActorTriggerTask>();
                if (tempCS == null)
                {
                    continue;
                }

                List<string> taskIDLst = tempCS.taskid;
                foreach (string os in taskIDLst)
                {
                    AddOneZhiXianPrompt(os, obj.transform.position);
                }
            }
        }

        // 加上场景中触发区域的任务指引，目前都是场景转换区
        foreach (TaskPosAreaData TempTaskPos in CubeZhiTaskCSLst)
        {
            List<string> taskIDLst = TempTaskPos.taskid;
            foreach (string os in taskIDLst)
            {
                AddOneZhiXianPrompt(os, TempTaskPos.pos);
            }
        }
    }

    private void AddOneZhiXianPrompt(string PTId, Vector3 pos)
    {
        string[] taskStr = PTId.Split('-');
        // Only "task-part" ids with a side task number in range and a first-part flag get markers.
        if (taskStr.Length != 2)
        {
            return;
        }

        int iTaskId = GameData.ReadInt(taskStr[0]);
        int iPartId = GameData.ReadInt(taskStr[1]);

        if (iTaskId < TaskConfigure.zhiTaskIdMin || iTaskId > TaskConfigure.zhiTaskIdMax)
        {
            return;
        }

        // 是否是待指引任务
        MainTaskData tempData = getOnePartData(taskStr[0], taskStr[1]);

        // 不是第一关，或没有正确获取
        if (tempData == null || !tempData.firstPart)
        {
            return;
        }

        // Adds a marker when the part can start and has none, and removes an existing one when it
        // can no longer start. When both flags are true, or both false, nothing changes.
        bool bAlreadyGotTask = updateUI.FindPromptTask(iTaskId, iPartId);
        bool bCanOpenTask = CheckTaskId(taskStr);

        if (bAlreadyGotTask && bCanOpenTask)
        {
            return;
        }
        else if (!bAlreadyGotTask && bCanOpenTask)
        {
            MiniMapTaskPos tempTaskPtData = new MiniMapTaskPos();
            tempTaskPtData.TaskId = GameData.ReadInt(taskStr[0]);
            tempTaskPtData.PartId = GameData.ReadInt(taskStr[1]);
            tempTaskPtData.sceneName = Main.sceneMgr.GetCurrSceneName();
            tempTaskPtData.Pos = pos;

            updateUI.addPromptTask(tempTaskPtData);
        }
        else if (bAlreadyGotTask && !bCanOpenTask)
        {
            updateUI.removePromptTask(taskStr[0], taskStr[1]);
        }
    }

    /// <summary>
    /// Works on the list for curTaskType, so SetTaskType must have run for the current chain.
    /// </summary>
    private void AddRelyId(string id)
    {
        getRelyIdList().Add(id);
    }

    //删除依赖标记
    private void DelRelyId(string id)
    {
        getRelyIdList().Remove(id);
    }

    public void AddTaskList(MainTaskNode cnode)
    {
        TaskNodeType tempType = cnode.type;

        // Choosing an option ends any skip in progress.
        if (tempType == TaskNodeType.TalkOptions 
            && thisnode.addFdtype == AddFriendlyType.options      // 选项节点，用于添加选项
            && breakTaskCs.getBreakType() != BreakTaskType.none)  // 如果已经大跳过, 玩家选了选项之后结束大跳过
        {
            EndBreakStory();
        }

        // While skipping, no per-frame handlers are registered.
        if (breakTaskCs.getBreakType() != BreakTaskType.none)
        {
            return;
        }

        // Only these node types need per-frame updates, and Talk only when it has an NPC.
        if (tempType == TaskNodeType.Move
            || tempType == TaskNodeType.screenOrtime
            || (cnode.npcid1 != string.Empty && tempType == TaskNodeType.Talk)
            || tempType == TaskNodeType.shakeHead
          )
        {
            // Checks the handler registered for the node's type but adds the task field.
            // StartTaskNode assigns that field just before calling this.
            if (!taskList.Contains((Task)htTask[tempType]))
            {
                taskList.Add(task);
            }
        }
    }

    public void DelTaskList(TaskNodeType type)
    {
        // Handlers stop their per-frame updates here. Updating tasklstLen shrinks the running loop
        // in Update.
        taskList.Remove((Task)htTask[type]);
        tasklstLen = taskList.Count;
    }

    public TaskArchive getTaskData()
    {
        // The archive shares the live lists rather than copies.
        TaskArchive saveData = new TaskArchive();

        saveData.taskSave = cunTaskData;
        saveData.mainRely = zhuRelyTaskid;
        saveData.subRely = zhiRelyTaskid;
        saveData.advRely = qiRelyTaskid;
        saveData.finshTask = finishTaskdata;
        saveData.hideNpcLst = hideNpcIdList;

        saveData.finishChatIdLst = Main.chat.GetFinishChatID();

        saveData.sceneStateLst = Main.SceneOpenMgr.GetSceneStateLst();
        return saveData;
    }

    public List<string> GetMainDescribe(List<TaskSaveData> idlist)
    {
        List<string> tempDescribe = new List<string>();
        foreach (TaskSaveData data in idlist)
        {
            // Collects the part text of main-range entries, skipping empty texts and the listed
            // marker strings. int.Parse throws on a non-numeric id.
            int itaskid = int.Parse(data.taskid);
            if (itaskid >= TaskConfigure.zhuTaskIdMin && itaskid <= TaskConfigure.zhuTaskIdMax)
            {
                if (data.partMsg.Trim() != string.Empty && data.partMsg != "BAD KEY" && data.partMsg != "INIT FAIL")
                {
                    tempDescribe.Add(data.partMsg);
                }
            }
        }

        return tempDescribe;
    }

    //显示目标有用
    public BigTaskData getBigtaskObj(string taskid)
    {
        if (htTaskChain.Contains(taskid))
        {
            return ((TaskChain)htTaskChain[taskid]).bigTaskData;
        }

        return null;
    }

    public MainTaskData getPartObj(string taskid, string partid)
    {
        // Unlike getOnePartData there is no null check on the chain, so the task id must already
        // be loaded.
        return (MainTaskData)((TaskChain)htTaskChain[taskid]).arrCurTaskPart[partid];
    }

    // 检查该子类型剧情是否已经完成
    public bool CheckFinishTask(string taskid, string partid)
    {
        foreach (TaskSaveData data in finishTaskdata)
        {
            if (taskid == data.taskid && partid == data.partid)
            {
                return true;
            }
        }
        return false;
    }

    // 获取taskData
    public MainTaskData getOnePartData(string taskid, string partid)
    {
        // The Hashtable indexer returns null for an unknown id, so a missing chain or part gives
        // null.
        TaskChain task = (TaskChain)htTaskChain[taskid];
        if (task == null)
        {
            return null;
        }

        MainTaskData data = (MainTaskData)task.arrCurTaskPart[partid];
        if (data != null)
        {
            return data;
        }

        return null;
    }

    // 检查该条件是否已经完成,
    public bool CheckFinishTaskCondition(string id)
    {
        // Matches by condition id against the finished records.
        foreach (TaskSaveData data in finishTaskdata)
        {
            if (id == data.conditionId)
            {
                return true;
            }
        }
        return false;
    }

    // 获取从finishTaskDataIn的数据
    private TaskSaveData GetFinishTaskData(string taskid, string partid)
    {
        foreach (TaskSaveData data in finishTaskdata)
        {
            if (taskid == data.taskid && partid == data.partid)
            {
                return data;
            }
        }
        return null;
    }

    //NPC动作动画的添加删除
    public void addHideNpc(string id)
    {
        hideNpcIdList.Add(id);
    }

    public List<string> GetHideNpc()
    {
        return hideNpcIdList;
    }

    public void HideNpc()
    {
        if (hideNpcIdList == null)
        {
            return;
        }
        foreach (string id in hideNpcIdList)
        {
            // Ids are stored as strings and converted with GameData.ReadInt before hiding each
            // actor.
            int iId = GameData.ReadInt(id);

            Main.actorMgr.HideActor(iId);
        }
    }

    //设置点击的NPC
    public void SetQiYuClikNpc(string npcid)
    {
        // Only NPCs already in the hide list are remembered. Any other NPC clears the field.
        if (hideNpcIdList.Contains(npcid))
        {
            curClikQiyuNpc = npcid;
        }
        else
        {
            curClikQiyuNpc = string.Empty;
        }
    }

    // 获取主线TaskSaveData
    public List<TaskSaveData> GetZhuTaskSave()
    {
        List<TaskSaveData> zhutask = new List<TaskSaveData>();
        foreach (TaskSaveData ss in cunTaskData)
        {
            // int.Parse throws on a non-numeric id. Only entries inside the main range are
            // returned.
            int ii = int.Parse(ss.taskid);
            if (ii <= TaskConfigure.zhuTaskIdMax && ii >= TaskConfigure.zhuTaskIdMin)
            {
                zhutask.Add(ss);
            }
        }

        return zhutask;
    }

	// 设置课程完成
	public void FinishLevel()
	{
        foreach (TaskSaveData ss in cunTaskData)
        {
            int ii = int.Parse(ss.taskid);
            // Only the first active entry at or below the main upper bound whose first condition
            // is of level type is flagged, and the method then returns.
            if (ii <= TaskConfigure.zhuTaskIdMax && ss.conditions.Count > 0 && ss.conditions[0].type == Endfight.level)
            {
                ss.conditions[0].succeedLevel = true;
                return;
            }
        }
    }

    public void AddCurStartData()
    {
        // Rebuilt from the active entries. Each active part goes to the future list, and its next
        // part, or else the first part of the next chain, goes to both the current and future
        // lists.
        doneParamTaskLst.Clear();
        curParamTaskLst.Clear();
        futureParamTaskLst.Clear();

        foreach (TaskSaveData data in cunTaskData)
        {
            TaskStoryParam tempdata = new TaskStoryParam();
            tempdata.bigId = data.taskid;
            tempdata.smallId.Add(data.partid);
            futureParamTaskLst.Add(tempdata);

            curAddTask = (TaskChain)htTaskChain[data.taskid];
            MainTaskData curTask = FindTaskPart(data.partid, curAddTask);
            if (curTask != null)
            {
                if (curTask.nextid != string.Empty)
                {
                    AddFutureTask(curTask.nextid, data.taskid, false);
                }
                else
                {
                    string sNextID = curAddTask.bigTaskData.nextid;
                    if (sNextID != string.Empty)
                    {
                        curAddTask = (TaskChain)htTaskChain[sNextID];
                        if (curAddTask != null)
                        {
                            MainTaskData nextData = curAddTask.bigTaskData.allParts[0];
                            AddFutureTask(nextData.id, curAddTask.bigTaskData.id, false);
                        }
                    }
                }
            }
        }
        // Passes the three lists to StoryResManager.
        YuJiaZai();
    }

    private void AddDoneTask(MainTaskData unPart)
    {
        // The done and future lists are rebuilt on each part end, while the current list persists
        // across parts.
        curAddTask = thisTask;
        doneParamTaskLst.Clear();
        futureParamTaskLst.Clear();

        TaskStoryParam doneTempData = FindStotyParam(doneParamTaskLst, curAddTask.bigTaskData.id);
        TaskStoryParam curTempData = FindStotyParam(curParamTaskLst, curAddTask.bigTaskData.id);

        if (doneTempData == null)
        {
            doneTempData = new TaskStoryParam();
            doneTempData.bigId = curAddTask.bigTaskData.id;
            doneParamTaskLst.Add(doneTempData);
        }

        // A part with a successor marks itself done, or every relation id for a Mutex part, and
        // removes the same ids from the current list. A chain's last part moves the chain's whole
        // current entry to done.
        if (unPart.nextid != string.Empty)
        {
            if (unPart.parttype == PartType.Mutex)
            {
                string[] idlist = unPart.relationid.Split('-');
                foreach (string ss in idlist)
                {
                    doneTempData.smallId.Add(ss);
                    if (curTempData != null && curTempData.smallId.Contains(ss))
                    {
                        curTempData.smallId.Remove(ss);
                    }
                }
            }
            else
            {
                if (!doneTempData.smallId.Contains(unPart.id))
                {
                    doneTempData.smallId.Add(unPart.id);
                    if (curTempData != null && curTempData.smallId.Contains(unPart.id))
                    {
                        curTempData.smallId.Remove(unPart.id);
                    }
                }
            }
        }
        else
        {
            foreach (TaskStoryParam cdata in curParamTaskLst)
            {
                if (cdata.bigId == curAddTask.bigTaskData.id)
                {
                    doneTempData.smallId = cdata.smallId;
                    curParamTaskLst.Remove(cdata);
                    break;
                }
            }
        }

        if (curAddTask != null)
        {
            // 当前任务的跳转Part
            if (unPart.jumpPartIdList.Count > 0)
            {
                // 将这些任务推到未来任务中
                foreach (string ss in unPart.jumpPartIdList)
                {
                    AddFutureTask(ss, curAddTask.bigTaskData.id, true);
                }
            }
        }

        // Each next part is added, plus its own next part, or else the first part of the next
        // chain.
        if (unPart.nextid != string.Empty)
        {
            string[] idlist = thispart.nextid.Split('-');
            foreach (string ss in idlist)
            {
                MainTaskData nextTask = FindTaskPart(ss, null);
                AddFutureTask(ss, curAddTask.bigTaskData.id, true);
                // 如果有下一步的任务，则将下一步任务添加进去
                if (nextTask != null && nextTask.nextid != string.Empty)
                {
                    AddFutureTask(nextTask.nextid, curAddTask.bigTaskData.id, true);
                }
                // 否则向下搜索任务组中下一个任务的开头
                else
                {
                    if (thisTask.bigTaskData.nextid != string.Empty)
                    {
                        curAddTask = (TaskChain)htTaskChain[thisTask.bigTaskData.nextid];
                        if (curAddTask != null)
                        {
                            MainTaskData nextData = curAddTask.bigTaskData.allParts[0];
                            AddFutureTask(nextData.id, curAddTask.bigTaskData.id, true);
                        }
                    }
                }
            }
        }
        else
        {
            // A chain's last part adds the next chain's first part and that part's successor. An
            // empty next id finds no chain, and the null check skips this step.
            curAddTask = (TaskChain)htTaskChain[thisTask.bigTaskData.nextid];
            if (curAddTask != null)
            {
                MainTaskData nextData = curAddTask.bigTaskData.allParts[0];
                AddFutureTask(nextData.id, curAddTask.bigTaskData.id, true);

                // 如果有下一步的任务，则将下一步任务添加进去
                if (nextData.nextid != string.Empty)
                {
                    AddFutureTask(nextData.nextid, curAddTask.bigTaskData.id, true);
                }
            }
        }

        YuJiaZai();
    }

    private void AddFutureTask(string nxtId, string taskid, bool isLoad)
    {
        // A part id is added to both the current and future entries only if neither holds it yet.
        // E.g. "A-B" with A already current adds only B.
        TaskStoryParam curTempData = FindStotyParam(curParamTaskLst, taskid);
        TaskStoryParam furTempData = FindStotyParam(futureParamTaskLst, taskid);

        if (curTempData == null)
        {
            curTempData = new TaskStoryParam();
            curTempData.bigId = taskid;
            curParamTaskLst.Add(curTempData);
        }

        if (furTempData == null)
        {
            furTempData = new TaskStoryParam();
            furTempData.bigId = taskid;
            futureParamTaskLst.Add(furTempData);
        }

        string[] idlist = nxtId.Split('-');
        foreach (string ss in idlist)
        {
            if (!(furTempData.smallId.Contains(ss)) && !(curTempData.smallId.Contains(ss)))
            {
                furTempData.smallId.Add(ss);
                curTempData.smallId.Add(ss);
            }
        }
    }

    private TaskStoryParam FindStotyParam(List<TaskStoryParam> paramLst, string taskId)
    {
        foreach (TaskStoryParam data in paramLst)
        {
            if (data.bigId == taskId)
            {
                return data;
            }
        }

        return null;
    }

    private void YuJiaZai()
    {
        StoryResManager.UpdateStoryResEx(doneParamTaskLst, curParamTaskLst, futureParamTaskLst);
    }

    //切换场景执行
    public void ChangScreen()
    {
        // Handlers still running at a scene change are logged and then dropped.
        if (taskList.Count > 0)
        {
            Debug.LogError("taskList count more than 0");
        }

        taskList.Clear();
    }

    //退出游戏执行
    public void Clear()
    {
        // Wipes all save lists and the skip and flow flags, and clears chat and scene-open state
        // through their managers.
        cunTaskData.Clear();
        zhuRelyTaskid.Clear();
        zhiRelyTaskid.Clear();
        qiRelyTaskid.Clear();
        hideNpcIdList.Clear();
        finishTaskdata.Clear();
        Main.chat.Clear();
        Main.SceneOpenMgr.Clear();

        RelyNodeid.Clear();
        hideNpcIdList.Clear();
        taskList.Clear();
        
        breakTaskCs.SetBreakType(BreakTaskType.none);
        taskStatus = false;
        fightConditionCheck = true;
        isInConcurrent = false;
        ignoreFight = false;
        Debug.Log("Clear Clear");
    }

    //测试用接口
    public bool AddTestTask(string taskid, string partid)
    {
        // Adds an active entry directly, bypassing the start checks, and refreshes the prompt.
        getSavedata(taskid, partid, 1);
        updateUI.UpdateTaskPromt();
        return true;
    }

    public bool AddTestFinishTask(string taskid, string partid)
    {
        // Records a part as finished without playing it.
        getSavedata(taskid, partid, 2);
        updateUI.UpdateTaskPromt();
        return true;
    }

    public bool DelTestTask(string taskid, string partid)
    {
        // Removes the first matching active entry and its marker. Returns false if none matches.
        foreach (TaskSaveData data in cunTaskData)
        {
            if (data.taskid == taskid && data.partid == partid)
            {
                cunTaskData.Remove(data);
                cunTaskLen = cunTaskData.Count;

                updateUI.removePromptTask(data.taskid, data.partid);
                updateUI.UpdateTaskPromt();
                return true;
            }
        }

        return false;
    }
}
