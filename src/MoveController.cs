/*
 * Moves and turns one actor each frame through its CharacterController, combining player steering,
 * path moves through ClickToMove, skill-driven moves, the JiTui, JiFei and Jump states, and
 * gravity. Update dispatches on a single MoveStatus to one per-state update, then turns toward
 * targetRotation while RotateStatus is Rotate, then applies GravityUpdate. The horizontal step of
 * a state therefore runs before the vertical step in each frame. Public entry points such as
 * InputControl, MoveTo, MoveInSkill, JiTui, JiFei and Jump set the status, speed, direction and
 * end time that those updates read. Stop returns the status to Stand and re-derives speed from
 * fight state and move type. Left clicks or skills queued to run after arriving or after rotating
 * are held in fields and fired once when the path or the turn completes.
 */
using UnityEngine;

public class MoveController
{
    private static float s_fGravity = 40.0f;//自由落体加速度
    private static float s_fJumpGravity = 20.0f;//跳跃落体加速度
    private static float s_fSlowMoveSpeed = 2.0f;//慢速移动速度
    private static float s_fSlowAngleSpeed = 6.0f;//慢速旋转角速度
    private static float s_fNormalAngleSpeed = 12.0f;//正常旋转角速度
    private static float s_fFightAngleSpeed = 30.0f;//战斗旋转角速度
    private static float s_fControlAngleSpeed = 3600.0f;//操作旋转角速度
    private static float s_fMajorNormalAttackAngleSpeed = 100.0f;//有限转身状态下的操作旋转角速度
    private static float s_fMajorMoveUpRate = 0.1f;//有限移动提速比率
    private static float s_fMajorSkillMoveUpRate = 0.5f;//有限移动技能提速比率
    private static float s_fJiFeiSpeed = 15f;//击飞速度
    private static float s_fJiFeiHeight = 0.5f;//击飞上升高度
    private static float s_fFallTime = 1.0f;//下降时间
    private static float s_fJumpTimeout = 0.15f;//缓冲跳跃按钮时间
    private static float s_fJumpRepeatTime = 0.05f;//跳跃间隔时间
    private static float s_fJumpHeight = 2f;//跳跃距离

    private Actor actor = null;
    /// <summary>
    /// Toggled by SwitchSpeed, saved and restored by the archive methods, and read by
    /// ResetMoveSpeed to choose between walking and running.
    /// </summary>
    private ActorMoveType eMoveType = ActorMoveType.BenPao;
    /// <summary>
    /// Animation played while moving; ResetMoveSpeed keeps it paired with fCurMoveSpeed.
    /// </summary>
    private string strMoveAni = AnimationInfo.xingzou;
    /// <summary>
    /// Holds a unit direction, but InputControl scales it to a velocity, and GravityUpdate copies
    /// its x and z into the airborne velocity during a jump.
    /// </summary>
    private Vector3 v3HMoveDir = Vector3.zero;//水平移动方向
    private Vector3 v3VMoveDir = Vector3.zero;//垂直移动方向
    /// <summary>
    /// Selects which per-state update Update runs; Stand and Move have no per-frame step of their
    /// own.
    /// </summary>
    private MoveStatus eMoveStatus = MoveStatus.Stand;

    /// <summary>
    /// Fixed direction for MoveInSkill, MoveToInSkill and JiFei, set when each of those states
    /// begins.
    /// </summary>
    private Vector3 v3CurMoveDir = Vector3.zero;

    /// <summary>
    /// Destination of the last MoveTo or MoveToInSkill.
    /// </summary>
    private Vector3 v3TargetPos = Vector3.zero;
    /// <summary>
    /// Goal orientation that RotateUpdate slerps toward while eRotateStatus is Rotate.
    /// </summary>
    private Quaternion targetRotation = Quaternion.identity;

    private Transform transform = null;
    private CharacterController controller = null;
    private ClickToMove pathController = null;
    /// <summary>
    /// Height and radius are copied once in the constructor and stay 0 when the object has no
    /// CharacterController.
    /// </summary>
    private float fHeight = 0.0f;
    private float fRadius = 0.0f;
    /// <summary>
    /// Result of the last controller.Move; IsGrounded reads its CollidedBelow bit, so it is reset
    /// to None after teleports and launches to drop stale ground contact.
    /// </summary>
    private CollisionFlags collisionFlags;

    /// <summary>
    /// Base speed for the current mode; skill moves overwrite it, and ResetMoveSpeed, called from
    /// Stop, restores it.
    /// </summary>
    private float fCurMoveSpeed = 0f;
    /// <summary>
    /// Speed that ramps up toward fCurMoveSpeed during steering and MoveInSkill; Stop sets it back
    /// to 0.
    /// </summary>
    private float fCurMajorMoveSpeed = 0f;

    /// <summary>
    /// Actor dragged along during JiTui, or the attacker passed to JiFei, which is handed to death
    /// handling on landing.
    /// </summary>
    private Actor srcActor = null;
    /// <summary>
    /// Single deadline shared by MoveInSkill, MoveToInSkill, JiTui, FallAfterJiFei and
    /// JumpAfterFall; only the active status reads it.
    /// </summary>
    private float fEndTime = 0.0f;
    private Vector3 v3JiTuiDir = Vector3.zero;

    private float fCurRotateSpeed = 0.0f;
    private RotateStatus eRotateStatus = RotateStatus.Stand;

    private bool bJiTuiSrcFlag = true;
    private float fJiTuiSpeed = 0.0f;

    /// <summary>
    /// Action queued for arrival; MoveTo clears all four, and AIMoveUpdate fires only the first
    /// non-null one.
    /// </summary>
    private Actor leftClickActorAfterMoveTo = null;
    private DropItem leftClickDropItemAfterMoveTo = null;
    private HandleTreasureBox leftClickBoxAfterMoveTo = null;
    private WXCMouseEvent leftClickWXCObj = null;
    /// <summary>
    /// Actions queued for the end of a turn; Rotate and LookRotate clear them, so the setters must
    /// be called after starting the turn.
    /// </summary>
    private Actor leftClickActorAfterRotate = null;
    private int nSkillIDAfterRotate = 0;
    private Actor skillTargetAfterRotate = null;
    /// <summary>
    /// Time of the last Jump press made while airborne; starting at -10 keeps a buffered jump from
    /// firing before any press.
    /// </summary>
    private float fLastJumpButtonTime = -10f;
    /// <summary>
    /// Time of the last takeoff; Jump ignores presses within s_fJumpRepeatTime of it.
    /// </summary>
    private float fLastJumpTime = -1f;

    private string strJiFeiSound = string.Empty;

    private string strTiaoQiSound = string.Empty;
    /// <summary>
    /// Jump phase times: the mid-air animation starts after fTiaoZhongTime, and the jump ends after
    /// fTiaoLuoTime.
    /// </summary>
    private float fTiaoZhongTime = 0.0f;
    private float fTiaoLuoTime = 0.0f;
    private string strTiaoQiAni = string.Empty;
    private string strTiaoZhongAni = string.Empty;
    private string strTiaoLuoAni = string.Empty;
    private string strTiaoLuoAni2 = string.Empty;
    /// <summary>
    /// Phase flags for the current jump; DidJump and StartTask clear both.
    /// </summary>
    private bool bTiaoZhong = false;
    private bool bTiaoLuo = false;
    private string strTiaoLuoSound = string.Empty;

    /// <summary>
    /// Whether the last InputControl call actually moved; JumpUpdate uses it to pick the landing
    /// animation.
    /// </summary>
    private bool bInputMove = false;

    /// <summary>
    /// Caches the transform and the ClickToMove and CharacterController components of the actor's
    /// object, and most methods later use pathController and controller without checking them for
    /// null.
    /// </summary>
    public MoveController( Actor i_actor )
    {
        this.actor = i_actor;
        this.transform = this.actor.GetObject().transform;
        this.pathController = this.actor.GetObject().GetComponent< ClickToMove >();
        this.controller = this.actor.GetObject().GetComponent< CharacterController >();
        if( this.controller != null )
        {
            this.fHeight = this.controller.height;
            this.fRadius = this.controller.radius;
        }

        // Sounds stay empty strings when no NPCSound entry exists for the actor's resource ID.
        NPCSound sound = Main.dataMgr.npcSoundData.GetNPCSound( this.actor.attrCtrl.GetResourceID() );
        if( sound != null )
        {
            this.strJiFeiSound = sound.strJiFeiSound;
            this.strTiaoQiSound = sound.strTiaoQiSound;
            this.strTiaoLuoSound = sound.strTiaoLuoSound;
        }

        // Starts at walking speed; Init or ResetMoveSpeed replaces it.
        this.fCurMoveSpeed = s_fSlowMoveSpeed;
    }

    public void Init()
    {
        // Actors without a walk animation always move at run speed with the run animation.
        if (!this.actor.aniCtrl.HaveWalkAni())
        {
            this.fCurMoveSpeed = this.GetRunSpeed();
            this.strMoveAni = AnimationInfo.benpao;
        }
    }
    
    /// <summary>
    /// Writes position, the four rotation components and the move type; speed is not stored and is
    /// re-derived on load.
    /// </summary>
    public void CreateArchive( MoveArchive i_moveArchive )
    {
        i_moveArchive.posX = this.transform.position.x;
        i_moveArchive.posY = this.transform.position.y;
        i_moveArchive.posZ = this.transform.position.z;

        i_moveArchive.rotW = this.transform.rotation.w;
        i_moveArchive.rotX = this.transform.rotation.x;
        i_moveArchive.rotY = this.transform.rotation.y;
        i_moveArchive.rotZ = this.transform.rotation.z;

        i_moveArchive.eMoveType = this.eMoveType;
    }

    public void LoadArchive( RoleArchive i_roleArchive, LoadMode i_loadMode )
    {
        // An archive with flag unset leaves the actor where it is.
        if( !i_roleArchive.flag )
        {
            return;
        }

        transform.position = new Vector3( i_roleArchive.moveArchive.posX, 
            i_roleArchive.moveArchive.posY, i_roleArchive.moveArchive.posZ );

        // Quaternion takes (x, y, z, w), which is why w is passed last here while CreateArchive
        // writes it first.
        transform.rotation = new Quaternion( i_roleArchive.moveArchive.rotX, 
            i_roleArchive.moveArchive.rotY, i_roleArchive.moveArchive.rotZ,
            i_roleArchive.moveArchive.rotW );

        // Move type is restored only for archives that carry the extra data; otherwise the current
        // type is kept.
        if( i_roleArchive.bExtraArchiveFlag )
        {
            this.eMoveType = i_roleArchive.moveArchive.eMoveType;
        }

        // Re-derives speed and animation from the restored move type and the current fight state.
        this.ResetMoveSpeed();
    }

    public void Update()
    {
        if( this.GetTransform() != null )
        {
            Vector3 v3Pos = this.GetPosition();
            // Only logs a fall below y = -100; GravityUpdate performs the recovery.
            if( v3Pos.y < -100f )
            {
                Main.Log( "fall down y: " + this.transform.position.y, this.actor );
            }
        }

        switch ( this.eMoveStatus )
        {
            case MoveStatus.MoveInSkill:
            {
                this.MoveInSkillUpdate();
            }
            break;

            case MoveStatus.JiTui:
            {
                this.JiTuiUpdate();
            }
            break;

            case MoveStatus.MoveToInSkill:
            {
                this.MoveToInSkillUpdate();
            }
            break;

            case MoveStatus.JiFei:
            {
                this.JiFeiUpdate();
            }
            break;

            case MoveStatus.FallAfterJiFei:
            {
                this.FallAfterJiFeiUpdate();
            }
            break;

            case MoveStatus.JumpAfterFall:
            {
                this.JumpAfterFallUpdate();
            }
            break;

            case MoveStatus.AIMove:
            {
                this.AIMoveUpdate();
            }
            break;

            case MoveStatus.Jump:
            {
                this.JumpUpdate();
            }
            break;

            default:
            {
                ;
            }
            break;
        }

        switch ( this.eRotateStatus )
        {
            case RotateStatus.Rotate:
            {
                this.RotateUpdate();
            }
            break;

            default:
            {
                ;
            }
            break;
        }

        // Runs every frame after the state step, so a state that moved horizontally also receives
        // the vertical step in the same frame.
        this.GravityUpdate();
    }

    public float GetHeight()
    {
        return this.fHeight;
    }

    public float GetRadius()
    {
        return this.fRadius;
    }

    public Transform GetTransform()
    {
        return this.transform;
    }

    /// <summary>
    /// Teleports: the path controller is resynchronised and movement stopped so no old path or
    /// velocity carries on from the new spot.
    /// </summary>
    public void SetPosition( Vector3 i_V3Pos )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }

        this.transform.position = i_V3Pos;
        this.pathController.ResetPosition();
        this.Stop( true );

        // Drops ground contact from before the teleport, so IsGrounded relies on the controller
        // until the next Move.
        this.collisionFlags = CollisionFlags.None;
    }

    public Vector3 GetPosition()
    {
        if( this.transform == null )
        {
            return Vector3.zero;
        }
        return this.transform.position;
    }

    /// <summary>
    /// Takes Euler angles in degrees and stops movement before snapping the rotation.
    /// </summary>
    public void SetAngle( Vector3 i_V3Angle )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }

        this.Stop( true );
        this.transform.rotation = Quaternion.Euler( i_V3Angle );
    }

    /// <summary>
    /// Despite the parameter name, this takes a direction vector and snaps to face it with no
    /// smoothing.
    /// </summary>
    public void Look( Vector3 i_V3Angle )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }

        this.transform.rotation = Quaternion.LookRotation( i_V3Angle );
    }

    public float GetEndReachedDistance()
    {
        if( this.pathController == null )
        {
            return 0f;
        }
        
        return this.pathController.endReachedDistance;
    }

    /// <summary>
    /// Alert changes are followed by ResetMoveSpeed so speed and animation match the new state.
    /// </summary>
    public void Alart()
    {
        this.actor.aniCtrl.Alart();
        this.ResetMoveSpeed();
    }

    public void RelieveAlart()
    {
        this.actor.aniCtrl.RelieveAlart();
        this.ResetMoveSpeed();
    }

    /// <summary>
    /// XingZou becomes BenPao; BenPao and None both become XingZou.
    /// </summary>
    public void SwitchSpeed()
    {
        if (this.eMoveType == ActorMoveType.XingZou)
        {
            this.eMoveType = ActorMoveType.BenPao;
        }
        else
        {
            this.eMoveType = ActorMoveType.XingZou;
        }

        this.ResetMoveSpeed();
    }

    /// <summary>
    /// Presses within 0.05 s of the last takeoff are dropped entirely.
    /// </summary>
    public void Jump()
    {
        if( Time.time < this.fLastJumpTime + s_fJumpRepeatTime )
        {
            return;
        }

        // A press made mid-jump or while airborne is only buffered; JumpUpdate turns it into
        // another jump if the landing ends within s_fJumpTimeout (0.15 s) of the press.
        if( this.eMoveStatus == MoveStatus.Jump || !this.IsGrounded() )
        {
            this.fLastJumpButtonTime = Time.time;
        }
        else
        {
            this.DidJump();
        }
    }

    /// <summary>
    /// Called once per frame while there is input. It steers from the current facing toward
    /// i_V3TargetDir and moves only once the facing is within 30 degrees of the input.
    /// </summary>
    public void InputControl( Vector3 i_V3TargetDir )
    {
        // Steering is ignored while a Rotate or LookRotate turn is running.
        if( this.eRotateStatus == RotateStatus.Rotate )
        {
            return;
        }

        this.StopPathMove();

        // Rebuilt from the current facing on each call, so the scaling applied further down never
        // accumulates between frames.
        this.v3HMoveDir = this.transform.forward;
        bool bLightMove = ( i_V3TargetDir != Vector3.zero );
        // A "heavy" input points away from the current facing and requires turning.
        bool bHeavyMove = bLightMove && ( this.v3HMoveDir.normalized != i_V3TargetDir.normalized );
        if( bHeavyMove )
        {
            if( this.actor.fighter.IsMajorNormalAttacking() )
            {
                if( this.actor.fighter.IsStartRotate() )
                {
                    float fAngle = Vector3.Angle( this.v3HMoveDir, i_V3TargetDir );
                    // Turn rate grows with the angle to turn. At 90 degrees it is 100 + 3500 * 90
                    // / 180 = 1850 degrees per second, and at 180 degrees it is the full 3600.
                    float fSpeed = s_fMajorNormalAttackAngleSpeed + ( s_fControlAngleSpeed - s_fMajorNormalAttackAngleSpeed ) * fAngle / 180f;
                    this.v3HMoveDir = Vector3.RotateTowards( this.v3HMoveDir, i_V3TargetDir, fSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000f );
                    this.v3HMoveDir = this.v3HMoveDir.normalized;
                    this.transform.rotation = Quaternion.LookRotation( this.v3HMoveDir );
                }
                else
                {
                    // Without the rotate window, input is projected onto the facing, so only its
                    // forward or backward part counts.
                    i_V3TargetDir = Vector3.Project( i_V3TargetDir, this.v3HMoveDir );
                }
            }
            else
            {
                // Mid-jump, input pointing backward is replaced by a unit vector perpendicular to
                // the facing, so a single call turns toward a side rather than straight back.
                if( this.eMoveStatus == MoveStatus.Jump && Vector3.Dot( this.v3HMoveDir, i_V3TargetDir ) < 0 )
                {
                    Vector3.OrthoNormalize( ref this.v3HMoveDir, ref i_V3TargetDir );
                }
                // At 60 frames per second, 3600 degrees per second gives up to 60 degrees of turn
                // per call.
                this.v3HMoveDir = Vector3.RotateTowards( this.v3HMoveDir, i_V3TargetDir, s_fControlAngleSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000f );
                this.v3HMoveDir = this.v3HMoveDir.normalized;
                this.transform.rotation = Quaternion.LookRotation( this.v3HMoveDir );
            }
        }

        // Sharp turns therefore rotate over a few calls before any movement happens.
        bool bMove = bLightMove && Mathf.Abs( Vector3.Angle( this.v3HMoveDir, i_V3TargetDir ) ) < 30f;
        bool bAni = true;
        bool bStatus = true;

        this.bInputMove = bMove;

        // During the major normal attack, input only turns the actor: there is no move, no
        // animation change and no status change.
        if( this.actor.fighter.IsMajorNormalAttacking() )
        {
            bMove = false;
            bAni = false;
            bStatus = false;
        }
        else if( this.eMoveStatus == MoveStatus.Jump )
        {
            // In a jump the actor moves horizontally only after the landing phase starts, and the
            // velocity set here is what GravityUpdate carries through the air.
            bMove = this.bTiaoLuo;
            bAni = false;
            bStatus = false;

            this.v3HMoveDir *= this.fCurMoveSpeed;
        } 
        else 
        {
            // Ramp speed. It is held at 0 until the end animation has finished, and it snaps to
            // full speed within 0.1 of it. Otherwise it closes 10% of the gap each call: with a
            // target of 6 it runs 0, 0.6, 1.14 and so on.
            if( !this.actor.aniCtrl.HasEndJingJieAni() )
            {
                this.fCurMajorMoveSpeed = 0f;
            }
            else if( this.fCurMajorMoveSpeed > this.fCurMoveSpeed - 0.1f )
            {
                this.fCurMajorMoveSpeed = this.fCurMoveSpeed;
            }
            else
            {
                this.fCurMajorMoveSpeed = Mathf.Lerp( this.fCurMajorMoveSpeed, this.fCurMoveSpeed, s_fMajorMoveUpRate );
            }
            this.v3HMoveDir *= this.fCurMajorMoveSpeed;
        }

        if( bMove )
        {
            // v3HMoveDir is a velocity here, so multiplying by deltaTime gives the per-frame
            // displacement.
            this.collisionFlags = this.controller.Move( this.v3HMoveDir * Time.deltaTime );
        }

        if( bAni && this.actor.aniCtrl.HasEndJingJieAni() )
        {
            this.actor.aniCtrl.Move( this.strMoveAni );
        }

        if( bStatus )
        {
            this.eMoveStatus = MoveStatus.Move;
        }
    }

    /// <summary>
    /// Returns true only if it actually stopped: not during the Jump, skill or JiTui states, not
    /// while turning, and only when the path controller has no pending target.
    /// </summary>
    public bool StopInputControl()
    {
        this.bInputMove = false;

        if( this.eMoveStatus != MoveStatus.Jump
            && this.eMoveStatus != MoveStatus.MoveInSkill
            && this.eMoveStatus != MoveStatus.MoveToInSkill
            && this.eMoveStatus != MoveStatus.JiTui
            && this.eRotateStatus != RotateStatus.Rotate
            && this.pathController.isOnTarget )
        {
            this.Stop();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts a smooth turn to Euler angles at the slow rate of 6.
    /// </summary>
    public void Rotate( Vector3 i_V3Angle )
    {
        if( !this.actor.stateCtrl.CanRotate() )
        {
            return;
        }

        this.StopPathMove();

        this.eRotateStatus = RotateStatus.Rotate;
        this.fCurRotateSpeed = s_fSlowAngleSpeed;
        this.targetRotation = Quaternion.Euler( i_V3Angle );

        this.leftClickActorAfterRotate = null;
        this.nSkillIDAfterRotate = 0;
        this.skillTargetAfterRotate = null;
    }

    /// <summary>
    /// Slerp uses t = deltaTime * rate. At 60 frames per second the fight rate of 30 covers half of
    /// the remaining angle each frame, and the normal rate of 12 covers a fifth.
    /// </summary>
    public void LookRotate( Vector3 i_V3LookDir, bool i_bFast = true )
    {
        if( !this.actor.stateCtrl.CanRotate() )
        {
            return;
        }

        this.StopPathMove();

        this.eRotateStatus = RotateStatus.Rotate;
        if( i_bFast )
        {
            this.fCurRotateSpeed = s_fFightAngleSpeed;
        }
        else
        {
            this.fCurRotateSpeed = s_fNormalAngleSpeed;
        }
        this.targetRotation = Quaternion.LookRotation( i_V3LookDir );

        this.leftClickActorAfterRotate = null;
        this.nSkillIDAfterRotate = 0;
        this.skillTargetAfterRotate = null;
    }

    public void SetLeftClickActorAfterRotate( Actor i_target )
    {
        this.leftClickActorAfterRotate = i_target;
    }

    public void SetSkillTargetAfterRotate( int i_nSkillID, Actor i_target )
    {
        this.nSkillIDAfterRotate = i_nSkillID;
        this.skillTargetAfterRotate = i_target;
    }

    /// <summary>
    /// Hands the destination to ClickToMove; AIMoveUpdate then watches for arrival.
    /// </summary>
    public void MoveTo( Vector3 i_V3Pos, ActorMoveType i_eMoveType = ActorMoveType.None )
    {
        if( !this.actor.stateCtrl.CanAIMove() )
        {
            return;
        }

        if( this.pathController == null )
        {
            return;
        }

        this.eMoveStatus = MoveStatus.AIMove;

        Vector3 vDiff = i_V3Pos - this.transform.position;
        vDiff.y = 0f;

        float fSpeed = 0f;
        string strAni = string.Empty;
        // XingZou falls back to running when there is no walk animation; None keeps the current
        // speed and animation.
        if( i_eMoveType == ActorMoveType.XingZou )
        {
            if( this.actor.aniCtrl.HaveWalkAni() )
            {
                strAni = AnimationInfo.xingzou;
                fSpeed = s_fSlowMoveSpeed;
            }
            else
            {
                strAni = AnimationInfo.benpao;
                fSpeed = this.GetRunSpeed();
            }
        }
        else if( i_eMoveType == ActorMoveType.BenPao )
        {
            strAni = AnimationInfo.benpao;
            fSpeed = this.GetRunSpeed();
        }
        else
        {
            fSpeed = this.fCurMoveSpeed;
            strAni = this.strMoveAni;
        }

        this.v3TargetPos = i_V3Pos;
        // A zero speed (for example a run attribute of 0) leaves the path controller's previous
        // speed in place.
        if( fSpeed > 0f )
        {
            this.pathController.speed = fSpeed;
        }
        this.pathController.ChangeTargetPosition( this.v3TargetPos );

        this.collisionFlags = CollisionFlags.None;

        this.actor.aniCtrl.Move( strAni );

        // Clears queued arrival actions, so SetLeftClickTargetAfterMoveTo must be called after
        // MoveTo.
        this.leftClickActorAfterMoveTo = null;
        this.leftClickDropItemAfterMoveTo = null;
        this.leftClickBoxAfterMoveTo = null;
        this.leftClickWXCObj = null;
    }

    /// <summary>
    /// Dashes along the current facing at i_fSkillMoveSpeed for i_fTimeLen seconds; the overwritten
    /// base speed comes back when Stop calls ResetMoveSpeed.
    /// </summary>
    public void MoveInSkill( float i_fSkillMoveSpeed, float i_fTimeLen )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }

        this.eMoveStatus = MoveStatus.MoveInSkill;
        this.StopPathMove();
        this.fCurMoveSpeed = i_fSkillMoveSpeed;
        this.v3CurMoveDir = this.transform.forward.normalized;
        this.fEndTime = Time.time + i_fTimeLen;

        // During the major normal attack, MoveInSkillUpdate ramps up from zero instead of starting
        // at full speed.
        if( this.actor.fighter.IsMajorNormalAttacking() )
        {
            this.fCurMajorMoveSpeed = 0f;
        }

        this.actor.SetLayer( ActorManager.s_nNoColliderLayer, false );
    }

    /// <summary>
    /// Does nothing when the target is null or already within 2 units.
    /// </summary>
    public void MoveToInSkill( float i_fTimeLen, Actor i_targetActor )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }

        if( i_targetActor == null )
        {
            return;
        }

        float fDistance = Vector3.Distance( this.GetPosition(), i_targetActor.moveCtrl.GetPosition() );
        if( fDistance <= 2f )
        {
            return;
        }

        this.StopPathMove();

        // Aims 0.5 units short of the target, on the line between the target and this actor.
        this.v3TargetPos = this.GetAttackTargetPos( i_targetActor );
        fDistance = Vector3.Distance( this.GetPosition(), this.v3TargetPos );

        this.v3CurMoveDir = (this.v3TargetPos - this.GetPosition()).normalized;
        this.Look( this.v3CurMoveDir );
        // Speed is chosen so the move covers the distance in the given time: 8 units over 0.4 s
        // gives 20 units per second.
        this.fCurMoveSpeed = fDistance / i_fTimeLen;
        this.fEndTime = Time.time + i_fTimeLen;
        this.eMoveStatus = MoveStatus.MoveToInSkill;

        this.actor.SetLayer( ActorManager.s_nNoColliderLayer, false );
    }

    public void SetLeftClickTargetAfterMoveTo( Actor i_target )
    {
        this.leftClickActorAfterMoveTo = i_target;
    }

    public void SetLeftClickTargetAfterMoveTo( DropItem i_dropItem )
    {
        this.leftClickDropItemAfterMoveTo = i_dropItem;
    }

    public void SetLeftClickTargetAfterMoveTo( HandleTreasureBox i_box )
    {
        this.leftClickBoxAfterMoveTo = i_box;
    }

    public void SetLeftClickTargetAfterMoveTo( WXCMouseEvent i_wxcMouseEvent )
    {
        this.leftClickWXCObj = i_wxcMouseEvent;
    }

    /// <summary>
    /// With i_bJiTuiSrcFlag false the actor turns to face against i_v3MoveDir and slides along it;
    /// with it true, JiTuiUpdate moves it along its own facing instead.
    /// </summary>
    public void JiTui( float i_fSkillMoveSpeed, float i_fTimeLen, Vector3 i_v3MoveDir, bool i_bJiTuiSrcFlag )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }
        
        this.eMoveStatus = MoveStatus.JiTui;
        this.StopPathMove();

        if( !i_bJiTuiSrcFlag )
        {
            this.LookRotate( -1f * i_v3MoveDir, false );
        }

        // Cleared so that an actor to drag is attached only by SetJiTuiSrcActor after this call.
        this.srcActor = null;
        this.bJiTuiSrcFlag = i_bJiTuiSrcFlag;
        this.fJiTuiSpeed = i_fSkillMoveSpeed;
        this.v3JiTuiDir = i_v3MoveDir.normalized;

        this.fEndTime = Time.time + i_fTimeLen;
    }

    public void SetJiTuiSrcActor( Actor i_srcActor )
    {
        if( this.eMoveStatus == MoveStatus.JiTui )
        {
            this.srcActor = i_srcActor;
        }
    }

    /// <summary>
    /// Launches the actor away from i_srcAttackActor, which must not be null, and returns the
    /// launch animation length, or 0 when control is blocked.
    /// </summary>
    public float JiFei( Actor i_srcAttackActor )
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return 0f;
        }

        this.StopPathMove();
        
        this.srcActor = i_srcAttackActor;
        this.Look( i_srcAttackActor.moveCtrl.GetPosition() - this.GetPosition() );
        this.v3CurMoveDir = ( this.GetPosition() - i_srcAttackActor.moveCtrl.GetPosition() ).normalized;

        this.actor.SetLayer( ActorManager.s_nNoColliderLayer, false );

        this.eMoveStatus = MoveStatus.JiFei;

        // Lifts 0.5 units at once and clears the contact flags, so IsGrounded is false on the next
        // frame and JiFeiUpdate does not land immediately.
        this.controller.Move( new Vector3( 0f, s_fJiFeiHeight, 0f ) );
        this.collisionFlags = CollisionFlags.None;

        float fAniLen = this.actor.aniCtrl.PlayAni( AnimationInfo.jifei, false );

        this.actor.stateCtrl.SetState( ActorState.JiFei );

        this.actor.fighter.PlaySkillSound( this.strJiFeiSound );
        return fAniLen;
    }

    /// <summary>
    /// Ends only skill-driven moves, and leaves the current animation playing.
    /// </summary>
    public void StopMovingInSkill()
    {
        if( this.eMoveStatus == MoveStatus.MoveInSkill || this.eMoveStatus == MoveStatus.MoveToInSkill )
        {
            this.Stop( false );
            this.ResetMoveSpeed();
            this.eMoveStatus = MoveStatus.Stand;
        }
    }

    public void StopMoving()
    {
        if( !this.actor.stateCtrl.CanControl() )
        {
            return;
        }
        
        this.Stop();
        this.StopRotate();
    }

    public float GetDistance( Actor i_actor )
    {
        if( i_actor == null )
        {
            return 0f;
        }
        float fDistance = Vector3.Distance( this.GetPosition(), i_actor.moveCtrl.GetPosition() );
        return fDistance;
    }

    public float GetActorAngle( Actor i_actor, bool i_bIgnoreY = false )
    {
        // Measures from 0.1 units behind the actor, so a target at exactly the same position still
        // yields a defined angle of 0 instead of a zero vector. Results range from 0 to 180
        // degrees.
        Vector3 v3SelfPos = this.GetPosition() - 0.1f * this.GetTransform().forward;
        Vector3 v3Dir = i_actor.moveCtrl.GetPosition() - v3SelfPos;
        if( i_bIgnoreY )
        {
            v3Dir.y = 0f;
        }
        float fAngle = Vector3.Angle( this.GetTransform().forward, v3Dir );
        return fAngle;
    }

    public bool IsMoving()
    {
        return ( this.eMoveStatus == MoveStatus.Move || this.eMoveStatus == MoveStatus.AIMove );
    }

    /// <summary>
    /// Without a path controller the actor always counts as arrived.
    /// </summary>
    public bool IsOnTarget()
    {
        if( this.pathController == null )
        {
            return true;
        }

        return this.pathController.isOnTarget && this.eMoveStatus == MoveStatus.Stand;
    }

    public bool IsRotating()
    {
        return this.eRotateStatus == RotateStatus.Rotate;
    }

    public bool IsAIMoving()
    {
        return this.eMoveStatus == MoveStatus.AIMove;
    }

    public bool IsJumping()
    {
        return false;
    }

    public bool IsGrounded()
    {
        if( this.controller.isGrounded )
        {
            return true;
        }

        // Outside AIMove, the last Move's CollidedBelow also counts as grounded; during AIMove
        // only the controller's own flag is used.
        if( this.eMoveStatus != MoveStatus.AIMove )
        {
            if( ( this.collisionFlags & CollisionFlags.CollidedBelow ) != 0 )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fight state takes priority, then a BenPao move type or a missing walk animation, then
    /// walking. Run speed is the attribute divided by 10, so 60 gives 6 units per second.
    /// </summary>
    public void ResetMoveSpeed()
    {
        if( this.actor.stateCtrl.IsInFight() )
        {
            this.fCurMoveSpeed = this.GetRunSpeed();
            this.strMoveAni = AnimationInfo.jixing;
        }
        else if( this.eMoveType == ActorMoveType.BenPao 
            || !this.actor.aniCtrl.HaveWalkAni() )
        {
            this.fCurMoveSpeed = this.GetRunSpeed();
            this.strMoveAni = AnimationInfo.benpao;
        }
        else
        {
            this.fCurMoveSpeed = s_fSlowMoveSpeed;
            this.strMoveAni = AnimationInfo.xingzou;
        }
    }

    /// <summary>
    /// Performs the cleanup specific to the current status before Stop resets it to Stand.
    /// </summary>
    public void StartTask()
    {
        switch ( this.eMoveStatus )
        {
            case MoveStatus.JiTui:
            {
                ;
            }
            break;

            case MoveStatus.JiFei:
            case MoveStatus.FallAfterJiFei:
            {
                this.actor.aniCtrl.PlayAni( AnimationInfo.qishen, false );
                this.actor.stateCtrl.JiFeiOver();
            }
            break;

            case MoveStatus.JumpAfterFall:
            {
                this.actor.stateCtrl.JiFeiOver();
            }
            break;

            case MoveStatus.Jump:
            {
                this.bTiaoZhong = false;
                this.bTiaoLuo = false;
                this.actor.stateCtrl.JumpOver();
            }
            break;

            default:
            {
                ;
            }
            break;
        }

        this.Stop();
    }

    private float GetRunSpeed()
    {
        float fValue = this.actor.attrCtrl.GetAttribute( AttributeType.ZuiDaYiDongSuDu ) / 10f;
        return fValue;
    }

    /// <summary>
    /// Costs MP equal to 3% of full MP plus 3, truncated: with a full MP of 500 that is 15 + 3 =
    /// 18. If MP is short, it shows a prompt and returns false without jumping.
    /// </summary>
    private bool DidJump( bool i_bReJump = false )
    {
        int nNeedValue = (int)( 0.03f * this.actor.attrCtrl.GetFullAttribute( AttributeType.MaxMP ) + 3 );
        int nValue = this.actor.attrCtrl.GetAttribute( AttributeType.MP );
        if( nValue < nNeedValue )
        {
            FightUIInterface.ShowPromptText( Localization.Localize( "GameTip-neiliBuZu" ), 2, 3f );
            return false;
        }
        this.actor.attrCtrl.ChangeAttribute( AttributeType.MP, -nNeedValue, true );

        // Takes the horizontal velocity that InputControl left in v3HMoveDir.
        this.v3VMoveDir = this.v3HMoveDir;
        // Launch speed for height h is sqrt(2 * g * h); with h = 2 and g = 20 that is sqrt(80),
        // about 8.94 units per second.
        this.v3VMoveDir.y = Mathf.Sqrt( 2f * s_fJumpHeight * s_fJumpGravity );

        // A re-jump reuses the animation set chosen for the first jump.
        if( !i_bReJump )
        {
            if( this.actor.stateCtrl.IsInFight() )
            {
                this.strTiaoQiAni = AnimationInfo.jingjietiaoqi;
                this.strTiaoZhongAni = AnimationInfo.jingjietiaozhong;
                this.strTiaoLuoAni = AnimationInfo.jingjietiaoluo;
                this.strTiaoLuoAni2 = AnimationInfo.jingjietiaoluo2;
            }
            else
            {
                this.strTiaoQiAni = AnimationInfo.tiaoqi;
                this.strTiaoZhongAni = AnimationInfo.tiaozhong;
                this.strTiaoLuoAni = AnimationInfo.tiaoluo;
                this.strTiaoLuoAni2 = AnimationInfo.tiaoluo2;
            }
        }

        this.fLastJumpTime = Time.time;
        // Mid-air phase begins once the takeoff animation has played.
        this.fTiaoZhongTime = this.fLastJumpTime + this.actor.aniCtrl.PlayAni(this.strTiaoQiAni, false);
        this.eMoveStatus = MoveStatus.Jump;
        this.bTiaoZhong = false;
        this.bTiaoLuo = false;
        if( !i_bReJump )
        {
            this.actor.stateCtrl.SetState(ActorState.Jump);
        }

        // Takes the first upward step immediately, so the next IsGrounded check sees the actor
        // already off the ground.
        this.collisionFlags = this.controller.Move( this.v3VMoveDir * Time.deltaTime );

        this.actor.fighter.PlaySkillSound( this.strTiaoQiSound );

        Main.bUpdateUI = true;
        return true;
    }

    private Vector3 GetAttackTargetPos( Actor i_targetActor )
    {
        Vector3 vDiff = this.GetPosition() - i_targetActor.moveCtrl.GetPosition();
        Vector3 v3TargetPos = vDiff.normalized * 0.5f + i_targetActor.moveCtrl.GetPosition();
        return v3TargetPos;
    }

    /// <summary>
    /// Only the magnitude is used; the move always goes along this actor's own facing, which is how
    /// JiTuiUpdate drags srcActor.
    /// </summary>
    private CollisionFlags Move( Vector3 i_v3MoveSize )
    {
        Vector3 vMove = this.transform.forward.normalized * i_v3MoveSize.magnitude;
        return this.controller.Move( vMove );
    }

    /// <summary>
    /// Zeroing v3HMoveDir also stops GravityUpdate from carrying any jump velocity, and
    /// ResetMoveSpeed restores any speed a skill overwrote.
    /// </summary>
    private void Stop( bool i_bStopAni = true )
    {
        this.eMoveStatus = MoveStatus.Stand;

        this.v3HMoveDir = Vector3.zero;

        this.StopPathMove();
        
        if( i_bStopAni )
        {
            this.actor.aniCtrl.Stand();
        }

        this.ResetMoveSpeed();

        this.fCurMajorMoveSpeed = 0f;
    }

    private void StopRotate()
    {
        this.eRotateStatus = RotateStatus.Stand;
        this.targetRotation = Quaternion.identity;
    }

    private void StopPathMove()
    {
        this.pathController.StopPath();
    }

    /// <summary>
    /// During the major normal attack the speed ramps by half the gap each frame: with a target of
    /// 10 it runs 5, 7.5, 8.75 and so on. The direction follows the current facing, so turning
    /// steers the dash.
    /// </summary>
    private void MoveInSkillUpdate()
    {
        float fSpeed = this.fCurMoveSpeed;
        if( this.actor.fighter.IsMajorNormalAttacking() )
        {
            // If HaveBlockFrontMajor reports a block, the dash ends on the spot and the animation
            // keeps playing.
            if( Main.actorMgr.HaveBlockFrontMajor() )
            {
                this.Stop( false );
                return;
            }

            if( this.fCurMajorMoveSpeed > this.fCurMoveSpeed - 0.1f )
            {
                this.fCurMajorMoveSpeed = this.fCurMoveSpeed;
            }
            else
            {
                this.fCurMajorMoveSpeed = Mathf.Lerp( this.fCurMajorMoveSpeed, this.fCurMoveSpeed, s_fMajorSkillMoveUpRate );
            }
            fSpeed = this.fCurMajorMoveSpeed;

            this.v3CurMoveDir = this.GetTransform().forward.normalized;
        }

        Vector3 v3SelfMove = this.v3CurMoveDir * fSpeed * Time.deltaTime;
        this.collisionFlags = this.controller.Move( v3SelfMove );
        if( Time.time > this.fEndTime )
        {
            this.Stop( false );
        }
    }

    private void MoveToInSkillUpdate()
    {
        Vector3 v3SelfMove = this.v3CurMoveDir * this.fCurMoveSpeed * Time.deltaTime;
        this.collisionFlags = this.controller.Move( v3SelfMove );

        float fDistance = Vector3.Distance( this.GetPosition(), this.v3TargetPos );
        float fAngle = Vector3.Angle( this.v3CurMoveDir, this.v3TargetPos - this.GetPosition() );
        
        // Ends on timeout, when the remaining distance is shorter than one step, or once the
        // target lies more than 90 degrees off the move direction, meaning it was overshot.
        if( Time.time > this.fEndTime || fDistance < v3SelfMove.magnitude 
            || fAngle > 90f )
        {
            this.Stop( false );
        }
    }

    private void JiTuiUpdate()
    {
        float fMsgLen = this.fJiTuiSpeed * Time.deltaTime;
        Vector3 v3SelfMove = Vector3.zero;
        // With the flag set, the actor moves along its own facing, except that a controlled actor
        // in the major normal attack does not move when HaveBlockFrontMajor reports a block.
        if (this.bJiTuiSrcFlag)
        {
            if (this.actor.IsBeControlled() && this.actor.fighter.IsMajorNormalAttacking())
            {
                if( !Main.actorMgr.HaveBlockFrontMajor() )
                {
                    v3SelfMove = this.GetTransform().forward.normalized * fMsgLen;
                }
            }
            else
            {
                v3SelfMove = this.GetTransform().forward.normalized * fMsgLen;
            }
        }
        else
        {
            v3SelfMove = this.v3JiTuiDir * fMsgLen;
        }

        this.collisionFlags = this.controller.Move( v3SelfMove );

        // The attached actor is dragged the same distance along its own facing, but only in frames
        // where this actor did not hit a wall.
        if( this.srcActor != null && ( this.collisionFlags & CollisionFlags.CollidedSides ) == 0 )
        {
            v3SelfMove = this.GetTransform().forward.normalized * fMsgLen;
            this.srcActor.moveCtrl.Move( v3SelfMove );
        }

        // Ends on timeout or on any side collision, and any turn started by JiTui is cancelled
        // too.
        if( Time.time > this.fEndTime || ( this.collisionFlags & CollisionFlags.CollidedSides ) != 0 )
        {
            this.Stop( false );

            this.StopRotate();
        }
    }

    private void JiFeiUpdate()
    {
        // Landing either hands a dead actor and its attacker to death handling, or starts a
        // lie-down period of s_fFallTime.
        if( this.IsGrounded() )
        {
            if( this.actor.attrCtrl.IsDead() )
            {
                this.eMoveStatus = MoveStatus.Stand;
                this.actor.deathCtrl.Dead( this.srcActor, false );
            }
            else
            {
                this.eMoveStatus = MoveStatus.FallAfterJiFei;
                this.fEndTime = Time.time + s_fFallTime;
            }

            this.ResetMoveSpeed();
        }
        else
        {
            // Horizontal drift at 15 units per second; GravityUpdate adds the fall.
            this.controller.Move( this.v3CurMoveDir * s_fJiFeiSpeed * Time.deltaTime );
        }
    }

    private void FallAfterJiFeiUpdate()
    {
        if( Time.time > this.fEndTime )
        {
            this.eMoveStatus = MoveStatus.JumpAfterFall;
            // Next phase lasts for the length of the getting-up animation.
            this.fEndTime = Time.time + this.actor.aniCtrl.PlayAni(AnimationInfo.qishen, false);
        }
    }

    private void JumpAfterFallUpdate()
    {
        if( Time.time > this.fEndTime )
        {
            this.eMoveStatus = MoveStatus.Stand;

            // Returns to the stand animation only when JiFeiOver returns true.
            if( this.actor.stateCtrl.JiFeiOver() )
            {
                this.actor.aniCtrl.Stand();
            }
        }
    }
    
    private void AIMoveUpdate()
    {
        if( this.pathController.isOnTarget )
        {
            // On arrival, at most one queued action fires, in the order actor, drop item, box,
            // then WXCMouseEvent, and all four are cleared afterward.
            this.StopMoving();

            if( this.leftClickActorAfterMoveTo != null )
            {
                this.leftClickActorAfterMoveTo.inputCtrl.LeftClicked();
            }
            else if( this.leftClickDropItemAfterMoveTo != null )
            {
                this.leftClickDropItemAfterMoveTo.LeftClicked();
            }
            else if( this.leftClickBoxAfterMoveTo != null )
            {
                this.leftClickBoxAfterMoveTo.mouseDown();
            }
            else if( this.leftClickWXCObj != null )
            {
                this.leftClickWXCObj.LeftClicked();
            }
            this.leftClickActorAfterMoveTo = null;
            this.leftClickDropItemAfterMoveTo = null;
            this.leftClickBoxAfterMoveTo = null;
            this.leftClickWXCObj = null;
        }
    }

    private void JumpUpdate()
    {
        if( this.IsGrounded() )
        {
            // First grounded frame starts landing: the moving variant if the last input moved the
            // actor, otherwise the second variant.
            if (!this.bTiaoLuo)
            {
                string strTiaoLuoAni = this.bInputMove ? this.strTiaoLuoAni : this.strTiaoLuoAni2;
                // Jump ends 0.3 s before the landing animation does: a 0.8 s landing ends the jump
                // 0.5 s after touchdown.
                this.fTiaoLuoTime = Time.time + this.actor.aniCtrl.PlayAni(strTiaoLuoAni, false) - 0.3f;
                this.bTiaoLuo = true;

                this.actor.fighter.PlaySkillSound( this.strTiaoLuoSound );
            }
        }
        else if( !bTiaoZhong && Time.time > this.fTiaoZhongTime )
        {
            this.actor.aniCtrl.PlayAni(this.strTiaoZhongAni, false);
            bTiaoZhong = true;
        }

        if( this.bTiaoLuo && Time.time > this.fTiaoLuoTime )
        {
            bool bReJump = false;
            // Re-jump needs the mid-air phase to have started and a buffered press within 0.15 s;
            // if DidJump fails for lack of MP, the jump ends normally.
            if (this.bTiaoZhong && Time.time < this.fLastJumpButtonTime + s_fJumpTimeout)
            {
                bReJump = this.DidJump(true);
            }

            if( !bReJump )
            {
                this.eMoveStatus = MoveStatus.Stand;
                this.actor.stateCtrl.JumpOver();
            }
        }
    }

    private void RotateUpdate()
    {
        // Within 2 degrees the rotation snaps to the exact target; the queued click takes priority
        // over the queued skill.
        if( Quaternion.Angle( this.transform.rotation, this.targetRotation ) < 2f )
        {
            this.transform.rotation = this.targetRotation;
            this.StopRotate();

            if( this.leftClickActorAfterRotate != null )
            {
                this.leftClickActorAfterRotate.inputCtrl.LeftClicked();
                this.leftClickActorAfterRotate = null;
            }
            else if( this.nSkillIDAfterRotate != 0 )
            {
                this.actor.fighter.UseSkill( this.nSkillIDAfterRotate, this.skillTargetAfterRotate, false );
                this.nSkillIDAfterRotate = 0;
                this.skillTargetAfterRotate = null;
            }
        }
        else
        {
            this.transform.rotation = Quaternion.Slerp( this.transform.rotation, this.targetRotation, 
                Time.deltaTime * this.fCurRotateSpeed );
        }
    }

    /// <summary>
    /// Grounded frames zero the vertical velocity, so a fall always starts from rest.
    /// </summary>
    private void GravityUpdate()
    {
        if( this.IsGrounded() )
        {
            this.v3VMoveDir = new Vector3( 0f, 0f, 0f );
        }
        else
        {
            // Before landing starts, a jump carries the input velocity horizontally and falls at
            // the lighter gravity of 20; every other airborne state falls straight down at 40.
            if( this.eMoveStatus == MoveStatus.Jump && !this.bTiaoLuo )
            {
                this.v3VMoveDir.x = this.v3HMoveDir.x;
                this.v3VMoveDir.z = this.v3HMoveDir.z;
                this.v3VMoveDir.y -= s_fJumpGravity * Time.deltaTime;
            }
            else
            {
                this.v3VMoveDir.x = 0f;
                this.v3VMoveDir.z = 0f;
                this.v3VMoveDir.y -= s_fGravity * Time.deltaTime;
            }

            this.collisionFlags = this.controller.Move( this.v3VMoveDir * Time.deltaTime );

            if( this.transform != null )
            {
                if( this.transform.position.y < -100f )
                {
                    Vector3 v3Pos = this.transform.position;
                    v3Pos.y = 0f;
                    // Below y = -100 the actor is placed back on ground found from y = 0 at the
                    // same x and z; a zero result counts as no ground found, and the actor is left
                    // where it is.
                    v3Pos = this.actor.ai.moveAI.GetGroundPoint( v3Pos, true, 1000 );
                    if( v3Pos != Vector3.zero )
                    {
                        // Placed 0.1 units above the ground point so the controller does not start
                        // inside the surface.
                        this.transform.position = v3Pos + new Vector3( 0, 0.1f, 0 );
                    }
                }
            }
        }
    }
}
