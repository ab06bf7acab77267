/*
 * Turns per-frame keyboard, gamepad and mouse input into actions for one actor: jumping,
 * camera-relative movement, skills, clicks on actors, drop items and treasure boxes, cycling the
 * selected enemy, and picking up items. Update is meant to run every frame. It gates all of this
 * on the global game state and on the actor's state controller, and it raycasts from the main
 * camera to find what the cursor is over. A click on an actor is routed to that actor's own
 * controller's LeftClicked, which may first walk or turn the controlled actor toward it and defer
 * the action. fLastActiveTime holds the time of the last input, and a long idle fires a talk
 * event.
 */
using System;
using System.Collections;
using UnityEngine;

public class InputController
{
    /// <summary>
    /// Only the constructor sets the actor, so every state, move and effect call in this controller
    /// goes through the same actor.
    /// </summary>
    public InputController(Actor i_actor)
    {
        this.actor = i_actor;
    }

    public void Update()
    {
        GameStateManager.GameState currState = Main.stateMgr.getCurrState();
        // Outside the Normal, Fighting and PopUI states no input is handled. The idle timer is
        // still refreshed, so the idle talk cannot fire right after play resumes.
        if (currState != GameStateManager.GameState.Normal && currState != GameStateManager.GameState.Fighting && currState != GameStateManager.GameState.PopUI)
        {
            this.fLastActiveTime = Time.time;
            return;
        }
        // Jump wins over movement for this frame. When it fires, the else-if chain skips
        // KeyMoveInput, so a jump and a direction press in the same frame are not both applied.
        if (this.actor.stateCtrl.CanJump() && (Main.inputMgr.GetKeyDown(InputFunction.Jump) || Input.GetButtonDown("Jump")))
        {
            this.actor.moveCtrl.Jump();
            this.fLastActiveTime = Time.time;
        }
        else if (this.actor.stateCtrl.CanInputMove() && !this.KeyMoveInput())
        {
            // Reaching here means KeyMoveInput returned false, which happens when no key or axis
            // is active. When it returns true it has already driven movement, so only the no-input
            // case tells the actor to stop.
            if (!this.actor.moveCtrl.StopInputControl())
            {
                this.fLastActiveTime = Time.time;
            }
        }
        else if (!this.actor.stateCtrl.CanInputMove())
        {
            // While the actor cannot take move input, it is still counted as active, so busy
            // states do not trigger the idle talk.
            this.fLastActiveTime = Time.time;
        }
        if (this.actor.stateCtrl.CanInput())
        {
            if (this.actor.shortcutCtrl.Update())
            {
                this.fLastActiveTime = Time.time;
            }
            if (Main.inputMgr.GetKeyDown(InputFunction.NormalAttack) || Input.GetButtonDown("Fire1"))
            {
                // The normal attack goes through the current control actor, which may not be
                // this.actor, and it has no target. It does not refresh the idle timer.
                Main.actorMgr.GetCurControlActor().fighter.UseSkill(Fighter.s_nNormalAttackID1, null, false);
            }
            // Clicks over UI are ignored. Because of the else-if chain, a left click, a right
            // press and a right release are handled at most one per frame.
            if (Input.GetMouseButtonDown(0) && !Main.uiMgr.getUIHitted())
            {
                this.MouseLeftButtonClick();
                this.fLastActiveTime = Time.time;
            }
            else if (Input.GetMouseButtonDown(1) && !Main.uiMgr.getUIHitted())
            {
                // Real time is used, so the click window below does not depend on Time.timeScale.
                this.fPreRightMouseDown = Time.realtimeSinceStartup;
                this.fLastActiveTime = Time.time;
            }
            else if (Input.GetMouseButtonUp(1) && !Main.uiMgr.getUIHitted())
            {
                // Only a release within 0.2 s of the press counts as a click. For example, a press
                // at 10.00 and a release at 10.15 uses the skill, while a release at 10.30 does
                // not. Because the press time is reset to 0, a release with no recorded press only
                // qualifies within the first 0.2 s after startup.
                if (Time.realtimeSinceStartup < this.fPreRightMouseDown + 0.2f)
                {
                    this.MouseRightButtonClick();
                }
                this.fPreRightMouseDown = 0f;
                this.fLastActiveTime = Time.time;
            }
        }
        // This runs every frame, outside the CanInput gate, so the cursor and the hovered actor
        // stay current even while input is blocked.
        this.MouseEnterActor();
        if (this.actor.stateCtrl.CanSwitchSelectedActor() && Main.inputMgr.GetKeyDown(InputFunction.SwitchEnemy))
        {
            this.SwitchEnemy();
        }
        if (this.actor.stateCtrl.GetState() == ActorState.Stand || this.actor.stateCtrl.GetState() == ActorState.AlartStand)
        {
            if (Main.inputMgr.GetKeyDown(InputFunction.Pick))
            {
                this.PickItem();
            }
        }
        if (Main.inputMgr.GetKeyDown(InputFunction.WalkOrRun))
        {
            // ResetInputAxes zeroes all input axes for this frame before the walk/run speed is
            // toggled.
            Input.ResetInputAxes();
            this.actor.moveCtrl.SwitchSpeed();
        }
        // The limit is in seconds of Time.time. If the last activity was at 100, the talk fires
        // once Time.time passes 700. The timer then resets, so the talk repeats every 600 idle
        // seconds.
        if (Time.time > this.fLastActiveTime + (float)InputController.s_nNoInputTooLongTime)
        {
            Main.actorMgr.Talk(this.actor, TalkAIType.StandMoreThan, 0, 0);
            this.fLastActiveTime = Time.time;
        }
    }

    /// <summary>
    /// Attaches a selection effect at the actor's foot: one effect for player-team or neutral
    /// actors, another for everyone else. Only the first object returned is kept, so CancelSelected
    /// can destroy it. A second call without CancelSelected overwrites the stored reference.
    /// </summary>
    public void Selected()
    {
        ArrayList arrayList = null;
        if (this.actor.attrCtrl.GetTeam() == TeamFlag.Player || this.actor.attrCtrl.IsNeutral())
        {
            arrayList = this.actor.aniCtrl.AddEffect(InputController.s_strSelectedEffect_Player, ParticleSite.Foot);
        }
        else
        {
            arrayList = this.actor.aniCtrl.AddEffect(InputController.s_strSelectedEffect_Enemy, ParticleSite.Foot);
        }
        if (arrayList != null && arrayList.Count > 0)
        {
            this.effectObj = (GameObject)arrayList[0];
        }
    }

    public void CancelSelected()
    {
        // Does nothing when no effect is stored. The reference is cleared, so a repeated call is a
        // no-op.
        if (this.effectObj != null)
        {
            UnityEngine.Object.Destroy(this.effectObj);
            this.effectObj = null;
        }
    }

    /// <summary>
    /// Runs on the controller of the clicked actor (this.actor) and acts for the current control
    /// actor. Clicks on dead actors are ignored.
    /// </summary>
    public void LeftClicked()
    {
        if (this.actor.stateCtrl.IsDead())
        {
            return;
        }
        Actor curControlActor = Main.actorMgr.GetCurControlActor();
        if (curControlActor == null)
        {
            return;
        }
        // A friendly BOSS or Minor actor is not selected. The click becomes an untargeted normal
        // attack instead.
        if (curControlActor.attrCtrl.IsFriend(this.actor) && (this.actor.attrCtrl.GetCharacterType() == FightCharacterType.BOSS || this.actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor))
        {
            curControlActor.fighter.UseSkill(Fighter.s_nNormalAttackID1, null, false);
            return;
        }
        // Selection happens before the distance and angle checks, so the target is selected even
        // when the action is deferred.
        this.SelectActor();
        NPCType npcType = this.actor.GetNpcType();
        switch (npcType)
        {
        // A Fight NPC is only attacked when the control actor faces it within 15 degrees and it is
        // an enemy. Afterwards control falls through to the task trigger check below.
        case NPCType.Fight:
            if (!this.CheckAngle())
            {
                return;
            }
            if (curControlActor.attrCtrl.IsEnemy(this.actor))
            {
                curControlActor.fighter.UseSkill(Fighter.s_nNormalAttackID1, this.actor, false);
            }
            break;
        // A Normal NPC must be in range and faced. Otherwise the control actor walks or turns
        // toward it and the click is replayed later.
        case NPCType.Normal:
            if (!this.CheckDistance(true))
            {
                return;
            }
            if (!this.CheckAngle())
            {
                return;
            }
            break;
        default:
            // The listed shop types open the shop window once in range and faced, then return. Any
            // other type skips the distance and angle checks here and goes straight to the task
            // trigger check.
            if (npcType != NPCType.Shop && npcType != NPCType.TieJiang && npcType != NPCType.CaiFeng && npcType != NPCType.ShouShi && npcType != NPCType.YaoDian && npcType != NPCType.ZaHuo)
            {
                break;
            }
            if (!this.CheckDistance(true))
            {
                return;
            }
            if (!this.CheckAngle())
            {
                return;
            }
            FightUIInterface.OpenShopWindow(this.actor.GetID());
            return;
        }
        ActorTriggerTask component = this.actor.GetObject().GetComponent<ActorTriggerTask>();
        if (component != null)
        {
            // The range check is done without moving, so a far task giver does nothing until the
            // player comes within click distance.
            if (!this.CheckDistance(false))
            {
                return;
            }
            component.TriggerTask();
        }
    }

    /// <summary>
    /// Finds what the cursor hovers over, checking in this order: actor, drop item, treasure box,
    /// WXCMouseEvent. It sets the cursor and the hovered actor to match, and returns true when one
    /// of them is hit. The actor branch does not change the cursor itself.
    /// </summary>
    private bool MouseEnterActor()
    {
        Camera mainCamera = Main.cameraMgr.GetMainCamera();
        if (mainCamera == null)
        {
            return false;
        }
        RaycastHit raycastHit;
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        // The ray has unlimited length and only hits the click layer mask. A miss resets the
        // cursor and clears the hovered actor.
        if (!Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, ActorManager.s_ClickLayerMask.value))
        {
            Main.MouseSet.ChangeMousesor(MouseType.Default);
            Main.actorMgr.SetMouseEnterActor(null);
            return false;
        }
        ActorComponent component = raycastHit.transform.GetComponent<ActorComponent>();
        if (component != null && component.GetActor() != null)
        {
            component.GetActor().MouseEnter();
            Main.actorMgr.SetMouseEnterActor(component.GetActor());
            return true;
        }
        DropItem component2 = raycastHit.transform.GetComponent<DropItem>();
        if (component2 != null)
        {
            Main.MouseSet.ChangeMousesor(MouseType.TuoDong);
            Main.actorMgr.SetMouseEnterActor(null);
            return true;
        }
        HandleTreasureBox component3 = raycastHit.transform.GetComponent<HandleTreasureBox>();
        if (component3 != null)
        {
            component3.mouseEnter();
            Main.actorMgr.SetMouseEnterActor(null);
            return true;
        }
        WXCMouseEvent component4 = raycastHit.transform.GetComponent<WXCMouseEvent>();
        if (component4 != null)
        {
            Main.MouseSet.ChangeMousesor(MouseType.XuanZhuan);
            Main.actorMgr.SetMouseEnterActor(null);
            return true;
        }
        Main.MouseSet.ChangeMousesor(MouseType.Default);
        Main.actorMgr.SetMouseEnterActor(null);
        return false;
    }

    private bool MouseLeftButtonClick()
    {
        Camera mainCamera = Main.cameraMgr.GetMainCamera();
        if (mainCamera == null)
        {
            return false;
        }
        RaycastHit raycastHit;
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        if (!Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, ActorManager.s_ClickLayerMask.value))
        {
            // A click on empty space becomes an untargeted normal attack by the control actor.
            Main.actorMgr.GetCurControlActor().fighter.UseSkill(Fighter.s_nNormalAttackID1, null, false);
            return false;
        }
        ActorComponent component = raycastHit.transform.GetComponent<ActorComponent>();
        if (component != null)
        {
            if (component.GetActor() != null && component.GetActor().GetObject() != null)
            {
                // The click logic runs on the clicked actor's controller, not this one. The method
                // returns true even when the actor or its object is null.
                component.GetActor().inputCtrl.LeftClicked();
            }
        }
        else
        {
            DropItem component2 = raycastHit.transform.GetComponent<DropItem>();
            if (component2 != null)
            {
                component2.LeftClicked();
                return true;
            }
            HandleTreasureBox component3 = raycastHit.transform.GetComponent<HandleTreasureBox>();
            if (component3 != null)
            {
                component3.mouseDown();
                return true;
            }
            WXCMouseEvent component4 = raycastHit.transform.GetComponent<WXCMouseEvent>();
            if (component4 != null)
            {
                component4.LeftClicked();
                return true;
            }
        }
        return true;
    }

    private bool MouseRightButtonClick()
    {
        Camera mainCamera = Main.cameraMgr.GetMainCamera();
        if (mainCamera == null)
        {
            return false;
        }
        RaycastHit raycastHit;
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        // Only terrain hits count. The hit point is not passed on, and the shortcut controller
        // decides which skill to use.
        if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, ActorManager.s_TerrainLayerMask.value))
        {
            this.actor.shortcutCtrl.RightClickUseSkill();
            return true;
        }
        return false;
    }

    private bool SwitchEnemy()
    {
        // The reference direction points toward the selected actor, or along the actor's forward
        // when nothing is selected. It is flattened to the horizontal plane.
        Vector3 a = Vector3.zero;
        Actor curSelectedActor = Main.actorMgr.GetCurSelectedActor();
        if (curSelectedActor != null)
        {
            a = curSelectedActor.moveCtrl.GetPosition() - this.actor.moveCtrl.GetPosition();
        }
        else
        {
            a = this.actor.moveCtrl.GetTransform().forward;
        }
        a.y = 0f;
        // Starts at 361, above any angle from GetClosewiseAngle (0 to 360), so the first
        // qualifying enemy always replaces it. The winner is the smallest angle from the
        // reference, so repeated presses step around the player in one rotational direction.
        float num = 361f;
        Actor actor = null;
        Vector3 b = Vector3.zero;
        float num2 = 0f;
        // First pass: in-fight, non-neutral actors on another team within s_fDisplayNameDistance.
        // The current selection is excluded.
        foreach (Actor current in Main.actorMgr.arrFightActor)
        {
            if (!current.attrCtrl.IsAbsoluteNeutral())
            {
                if (current.attrCtrl.GetTeam() != this.actor.attrCtrl.GetTeam())
                {
                    if (current.stateCtrl.IsInFight())
                    {
                        if (this.actor.moveCtrl.GetDistance(current) <= Actor.s_fDisplayNameDistance)
                        {
                            if (current != curSelectedActor)
                            {
                                b = current.moveCtrl.GetPosition() - this.actor.moveCtrl.GetPosition();
                                b.y = 0f;
                                num2 = this.GetClosewiseAngle(a, b);
                                if (num2 < num)
                                {
                                    num = num2;
                                    actor = current;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (actor != null)
        {
            Main.actorMgr.SetSelectedActor(actor);
            return true;
        }
        // The fallback pass runs only when the first pass found nobody. It drops the in-fight
        // requirement and uses a fixed 10-unit range.
        foreach (Actor current2 in Main.actorMgr.arrFightActor)
        {
            if (!current2.attrCtrl.IsAbsoluteNeutral())
            {
                if (current2.attrCtrl.GetTeam() != this.actor.attrCtrl.GetTeam())
                {
                    if (this.actor.moveCtrl.GetDistance(current2) <= 10f)
                    {
                        if (current2 != curSelectedActor)
                        {
                            b = current2.moveCtrl.GetPosition() - this.actor.moveCtrl.GetPosition();
                            b.y = 0f;
                            num2 = this.GetClosewiseAngle(a, b);
                            if (num2 < num)
                            {
                                num = num2;
                                actor = current2;
                            }
                        }
                    }
                }
            }
        }
        if (actor != null)
        {
            Main.actorMgr.SetSelectedActor(actor);
            return true;
        }
        return false;
    }

    private bool PickItem()
    {
        if (this.actor.moveCtrl.GetTransform() == null)
        {
            return false;
        }
        // The probe point sits one unit ahead of the actor, since forward is normalized, and the
        // sphere has a radius of 0.5.
        Vector3 b = this.actor.moveCtrl.GetPosition() + this.actor.moveCtrl.GetTransform().forward.normalized;
        Collider[] array = Physics.OverlapSphere(b, 0.5f, ActorManager.s_ItemLayerMask.value);
        if (array != null && array.Length > 0)
        {
            // Only the first collider with a DropItem or HandleTreasureBox is handled, so one
            // press picks at most one thing, in the order OverlapSphere returns them.
            for (int i = 0; i < array.Length; i++)
            {
                Collider collider = array[i];
                DropItem component = collider.transform.GetComponent<DropItem>();
                if (component != null)
                {
                    component.LeftClicked();
                    return true;
                }
                HandleTreasureBox component2 = collider.transform.GetComponent<HandleTreasureBox>();
                if (component2 != null)
                {
                    component2.mouseDown();
                    return true;
                }
            }
        }
        return false;
    }

    private float GetClosewiseAngle(Vector3 i_v3Src, Vector3 i_v3Dest)
    {
        // Vector3.Angle only gives 0 to 180. The side is decided against rhs, which is i_v3Src
        // rotated by -π/2. If the destination lies more than 90 degrees from rhs, the angle is
        // mirrored. For example, 45 on rhs's side stays 45, and 45 on the other side becomes 315.
        Vector3 rhs = MoveAI.VectorRotate(i_v3Src, -1.57079637f);
        float num = Vector3.Angle(i_v3Src, i_v3Dest);
        if (Vector3.Angle(rhs, i_v3Dest) > 90f)
        {
            num = 360f - num;
        }
        return num;
    }

    private void SelectActor()
    {
        // The actor being controlled is never made the selected actor by a click.
        if (this.actor.IsBeControlled())
        {
            return;
        }
        Actor curSelectedActor = Main.actorMgr.GetCurSelectedActor();
        if (curSelectedActor != this.actor)
        {
            Main.actorMgr.SetSelectedActor(this.actor);
            // Setting the selection and the UI refresh flag only when the selection changes avoids
            // redundant updates on repeated clicks.
            Main.bUpdateUI = true;
        }
    }

    /// <summary>
    /// Returns true when the control actor is within s_fClickDistance (3). Otherwise, with i_bMove,
    /// it walks toward a point from GetMiddlePoint at s_fClickMoveToDistance (2) and registers the
    /// target for a left click on arrival. It returns false so the caller stops now. It also
    /// returns false when there is no control actor.
    /// </summary>
    private bool CheckDistance(bool i_bMove = true)
    {
        Actor curControlActor = Main.actorMgr.GetCurControlActor();
        if (curControlActor != null)
        {
            float distance = curControlActor.moveCtrl.GetDistance(this.actor);
            if (distance > InputController.s_fClickDistance)
            {
                if (i_bMove)
                {
                    Vector3 v3Dest = curControlActor.ai.moveAI.GetMiddlePoint(this.actor.moveCtrl.GetPosition(), curControlActor.moveCtrl.GetPosition(), InputController.s_fClickMoveToDistance);
                    // A zero result from GetMiddlePoint is treated as no point found, and the
                    // target's own position is used instead.
                    if (v3Dest == Vector3.zero)
                    {
                        v3Dest = this.actor.moveCtrl.GetPosition();
                    }
                    curControlActor.moveCtrl.MoveTo(v3Dest, ActorMoveType.None);
                    curControlActor.moveCtrl.SetLeftClickTargetAfterMoveTo(this.actor);
                }
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the control actor already faces the target within 15 degrees. Otherwise it
    /// turns the control actor on the horizontal plane, registers the click to replay after
    /// rotating, and returns false. It also returns false when the clicked actor is the control
    /// actor or there is none.
    /// </summary>
    private bool CheckAngle()
    {
        Actor curControlActor = Main.actorMgr.GetCurControlActor();
        if (this.actor != curControlActor && curControlActor != null)
        {
            float actorAngle = curControlActor.moveCtrl.GetActorAngle(this.actor, true);
            if (actorAngle > 15f)
            {
                Vector3 v = this.actor.moveCtrl.GetPosition() - curControlActor.moveCtrl.GetPosition();
                v.y = 0f;
                curControlActor.moveCtrl.LookRotate(v, true);
                curControlActor.moveCtrl.SetLeftClickActorAfterRotate(this.actor);
                return false;
            }
            return true;
        }
        return false;
    }

    private Transform mainCameraTF
    {
        get
        {
            // The camera transform is fetched on first use. Unity's overloaded null check means a
            // destroyed transform is fetched again.
            if (this._mainCameraTF == null)
            {
                this._mainCameraTF = Main.cameraMgr.GetMainCamera().transform;
                return this._mainCameraTF;
            }
            return this._mainCameraTF;
        }
    }

    private bool KeyMoveInput()
    {
        float num = Input.GetAxis("Vertical");
        float num2 = Input.GetAxis("Horizontal");
        bool key = Main.inputMgr.GetKey(InputFunction.Up);
        bool key2 = Main.inputMgr.GetKey(InputFunction.Down);
        bool key3 = Main.inputMgr.GetKey(InputFunction.Left);
        bool key4 = Main.inputMgr.GetKey(InputFunction.Right);
        // Mapped keys override the raw axes. Up beats Down and Left beats Right, and an unpressed
        // pair gives 0.
        if (key || key2 || key3 || key4)
        {
            if (key)
            {
                num = 1f;
            }
            else if (key2)
            {
                num = -1f;
            }
            else
            {
                num = 0f;
            }
            if (key3)
            {
                num2 = -1f;
            }
            else if (key4)
            {
                num2 = 1f;
            }
            else
            {
                num2 = 0f;
            }
        }
        else if (Mathf.Abs(num) < float.Epsilon && Mathf.Abs(num2) < float.Epsilon)
        {
            // Without keys, axis values below float.Epsilon on both axes count as no input.
            return false;
        }
        Vector3 forward = this.mainCameraTF.forward;
        forward.y = 0f;
        forward = forward.normalized;
        // This is the flattened camera forward turned 90 degrees to the right about Y. For
        // example, forward (0,0,1) gives (1,0,0).
        Vector3 vector = new Vector3(forward.z, 0f, -forward.x);
        // The result is not normalized. With forward (0,0,1), Up plus Left gives (-1,0,1), whose
        // length is about 1.41.
        Vector3 v = num2 * vector + num * forward;
        this.actor.moveCtrl.InputControl(v);
        return true;
    }

    private bool MouseMoveInput()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return false;
        }
        if (Main.uiMgr.getUIHitted())
        {
            return false;
        }
        // This click-to-move ray uses no layer mask, so any collider under the cursor becomes the
        // destination.
        Ray ray = Main.cameraMgr.GetMainCamera().ScreenPointToRay(Input.mousePosition);
        RaycastHit raycastHit;
        if (!Physics.Raycast(ray, out raycastHit))
        {
            return false;
        }
        this.actor.moveCtrl.MoveTo(raycastHit.point, ActorMoveType.None);
        return true;
    }

    private Actor actor;

    private Transform _mainCameraTF;

    /// <summary>
    /// The selection effect created by Selected, owned and destroyed by CancelSelected.
    /// </summary>
    private GameObject effectObj;

    /// <summary>
    /// Maximum distance in world units from the control actor at which a click acts without walking
    /// first.
    /// </summary>
    public static float s_fClickDistance = 3f;

    /// <summary>
    /// Distance passed to GetMiddlePoint when walking toward a far click target.
    /// </summary>
    public static float s_fClickMoveToDistance = 2f;

    /// <summary>
    /// Time.time of the last input, compared with s_nNoInputTooLongTime for the idle talk.
    /// </summary>
    private float fLastActiveTime;

    /// <summary>
    /// Idle limit in seconds before the StandMoreThan talk fires.
    /// </summary>
    private static int s_nNoInputTooLongTime = 600;

    /// <summary>
    /// realtimeSinceStartup of the last right press over the world. 0 means no press is pending.
    /// </summary>
    private float fPreRightMouseDown;

    /// <summary>
    /// Effect name passed to AddEffect when a player-team or neutral actor is selected.
    /// </summary>
    private static string s_strSelectedEffect_Player = "xuanzhongyoujun_E";

    /// <summary>
    /// Effect name passed to AddEffect when any other actor is selected.
    /// </summary>
    private static string s_strSelectedEffect_Enemy = "xuanzhongdiren_E";
}
