/*
 * Drives the player hero by voice: each frame Update reads the loudness from volume, turns it into
 * a horizontal target speed and a jump impulse through thresholds scaled by the sensitivity bar,
 * then picks a state from grounding and vertical speed and moves the CharacterController.
 * ChangeState, overridden here, forwards each state to ChangeAni, which swaps the tk2d body, eye
 * and mouth sprites and runs the walk cycle. Game events bound in OnEnable set the run, death,
 * finish and out-of-bounds flags that Update checks first. Trigger contacts start death, finish or
 * moving-floor parenting, and Revive undoes a death at a point from ReviveMgr.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeroCtrl : HeroBase
{
    #region 玩家控制常量
    /// <summary>移动底值</summary>
    private const float _moveMinStep = 5f;
    /// <summary>移动最大值</summary>
    private const float _moveMaxStep = 50f;
    /// <summary>跳跃底值</summary>
    private const float _jumpMinStep = 15f;
    /// <summary>跳跃最大值</summary>
    private const float _jumpMaxStep = 100f;    
    #endregion

    /// <summary>
    /// Cached in Awake; Update moves the hero through it, and HeroDieEvent disables it so the hero
    /// stops moving until Revive turns it back on.
    /// </summary>
    private CharacterController heroCtrller;

    /// <summary>判断是否完成</summary>
    private bool isFinish = false;
    /// <summary>主角是否到达终点</summary>
    private bool isArriveEnd = false;
    /// <summary>超过了DOTween生成的底线</summary>
    private bool isOver = false;
    /// <summary>引导 第几关</summary>
    private int guideStep = 0;
    /// <summary>是否处于重力变换状态</summary>
    private bool isReversed = false;

    /// <summary>是否碰到死亡物</summary>
    private bool isTouchDiePoint = false;

    /// <summary>
    /// Points at the most recently awakened HeroCtrl.
    /// </summary>
    public static HeroCtrl instance;
    /// <summary>是否调试模式</summary>
    bool isTest = false;

    #region // 骨骼图片设置结点及常量
    /// <summary>关卡进度显示条</summary>
    public Scrollbar progress;

    /// <summary>眼睛</summary>
    public tk2dSprite eye;
    /// <summary>嘴巴</summary>
    public tk2dSprite mouse;
    /// <summary>身体</summary>
    public tk2dSprite body;

    /// <summary>
    /// Last sensitivity value seen by lingmin, kept so PlayerPrefs is written only when the bar
    /// moves.
    /// </summary>
    float _lingmin;    
    /// <summary>
    /// Sensitivity slider; Start loads its value from the PlayerPrefs key "lingmin", using 0.5 when
    /// nothing is saved.
    /// </summary>
    public tk2dUIScrollbar bar;
    
    /// <summary>
    /// Sprite names looked up on the body, eye and mouse tk2d sprites; walk steps through
    /// body_run_Strs in order.
    /// </summary>
    string body_standStr = "body_stand";   
    string body_jumpStr = "body_jump";
    string[] body_run_Strs = new string[] { "body_run_0", "body_run_1", "body_run_2", "body_run_3" };

    string eye_openStr = "eye_o";
    string eye_closeStr = "eye_c";
    string eye_dieStr = "eye_x";

    string mouse_m = "mouse_m";
    string mouse_o = "mouse_o";
    #endregion

    #region 玩家控制骨骼点变量
    /// <summary>
    /// Velocity state that Vector3.SmoothDamp carries between frames; it has to persist across
    /// Update calls for the smoothing to work.
    /// </summary>
    Vector3 smoothVelocity;

    private bool isInMoveFoor = false;

    /// <summary>
    /// Parent of the touched movefloor trigger; the hero is parented to it so the floor carries it.
    /// </summary>
    Transform moveFloor;

    /// <summary>
    /// Hero's local position inside moveFloor at the moment it entered.
    /// </summary>
    Vector3 enterPos;

    /// <summary>移动方向及速度</summary>
    public Vector3 moveDirection = Util.Vector3Zero;

    /// <summary>是否允许跳跃</summary>
    private bool isJumpEnable = true;
    #endregion

    #region 玩家控制骨骼点属性
    /// <summary>陵敏度值</summary>
    float lingmin
    {
        get
        {
            // The bar value is saved only when it differs from the cache; the nested read of
            // lingmin then finds both equal and returns without saving again.
            if (_lingmin != bar.Value)
            {
                _lingmin = bar.Value;
                PlayerPrefs.SetFloat("lingmin", lingmin);
            }
            return bar.Value;
        }
    }

    /// <summary>
    /// The horizontal target speed starts at moveSpeedInit when volume enters the move band and
    /// grows by up to moveSpeedLimit across it.
    /// </summary>
    float moveSpeedInit = 0.9f;
    float moveSpeedLimit = 2.5f;
    float jumpSpeedDowmLimit = -2.8f;
    /// <summary>平滑时间</summary>
    float smoothTime = 0.07f;

    /// <summary>高于黄色底线的偏移值</summary>
    float moveMinStep { get { return (0.5f - lingmin) * 3 + _moveMinStep; } }
    /// <summary>跳转移动原点</summary>
    float moveMaxStep { get { return (0.5f - lingmin) * 10 + _moveMaxStep; } }
    /// <summary>
    /// Every threshold shifts with sensitivity around 0.5: at lingmin 0.5 the move, move-max and
    /// jump thresholds are 5, 50 and 15; at 1 they drop to 3.5, 45 and 12, so quieter sound moves
    /// and jumps; at 0 they rise to 6.5, 55 and 18. jumpMaxStep stays at 100.
    /// </summary>
    float jumpMinStep { get { return (0.5f - lingmin) * 6 + _jumpMinStep; } }
    float jumpMaxStep { get { return _jumpMaxStep; } }
    #endregion

    #region 声音 属性
    /// <summary>声音</summary>
    public float volume
    {
        get
        {
            // Reading this property switches the input source: while the screen recorder is
            // recording, the microphone is stopped and the recorder's level is used; otherwise
            // microphone capture is started on demand. Update reads it several times per frame,
            // and each read goes back to the source.
            if (ScreenRec.IsRecode)
            {
                if (MicroPhoneInput.getInstance().IsRecording)
                {
                    MicroPhoneInput.getInstance().StopMicroRecord();
                }
                return ScreenRec.instance.volume;
            }
            else
            {
                if (!MicroPhoneInput.getInstance().IsRecording)
                {
                    MicroPhoneInput.getInstance().StartRecord();
                }
                return MicroPhoneInput.getInstance().Volume;
            }
        }
    }
    #endregion

    #region 对外 函数
    /// <summary>
    /// 获取主角移动的初始值
    /// </summary>
    /// <returns></returns>
    public float GetMoveMinStep()
    {
        // HeroTrigger uses this to compare the current volume with the move threshold.
        return moveMinStep;
    }
    #endregion

    #region Mono调用方法
    private void Awake()
    {
        // Awake runs before OnEnable and Start, so instance, the controller and the idle sprites
        // are ready before any game event can arrive.
        instance = this;
        heroCtrller = GetComponent<CharacterController>();

        InitSprite();
    }

    /// <summary>
    /// 初始化骨骼动画
    /// </summary>
    private void InitSprite()
    {
        body.SetSprite(body_standStr);
        eye.SetSprite(eye_openStr);
        mouse.SetSprite(mouse_m);
        
        // Started once here; the loop never ends, so it stops only when the GameObject is
        // deactivated or destroyed.
        StartCoroutine(RandomBlink());
    }

    /// <summary>
    /// 随机眨眼睛
    /// </summary>
    /// <returns></returns>
    IEnumerator RandomBlink()
    {
        while (true)
        {
            // Waits between 1.5 and 4 seconds before each blink.
            yield return new WaitForSeconds(Random.Range(1.5f, 4f));
            if (CurState != HeroState.die)
            {
                eye.SetSprite(eye_closeStr);
                yield return new WaitForSeconds(0.2f);
                // Checked again after the 0.2 s close, so a death during the blink keeps eye_x
                // instead of reopening the eye.
                if (CurState != HeroState.die)
                {
                    eye.SetSprite(eye_openStr);
                }
            }
        }
    }

    /// <summary>
    /// 事件绑定
    /// </summary>
    private void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled or destroyed hero stops receiving
        // the shared GameEvent callbacks.
        Singleton<GameEvent>.Instance.ReadyRun += ReadyRun;
        Singleton<GameEvent>.Instance.StartRun += StartRun;
        Singleton<GameEvent>.Instance.HeroDie += HeroDie;
        Singleton<GameEvent>.Instance.FinishRun += FinishRun;
        Singleton<GameEvent>.Instance.OverRun += OverRun;
        Singleton<GameEvent>.Instance.ArriveEnd += ArriveEnd;       
    }

    /// <summary>
    /// 事件解绑
    /// </summary>
    private void OnDisable()
    {
        Singleton<GameEvent>.Instance.ReadyRun -= ReadyRun;
        Singleton<GameEvent>.Instance.StartRun -= StartRun;
        Singleton<GameEvent>.Instance.HeroDie -= HeroDie;
        Singleton<GameEvent>.Instance.FinishRun -= FinishRun;
        Singleton<GameEvent>.Instance.OverRun -= OverRun;
        Singleton<GameEvent>.Instance.ArriveEnd -= ArriveEnd;       
    }

    /// <summary>
    /// 准备跑步
    /// </summary>
    private void ReadyRun()
    {
        CurState = HeroState.stand;
    }
    private void StartRun()
    {
        CurState = HeroState.run;
        // Seeds velocity with HeroBase's moveSpeedX and moveSpeedY; Update then steers x toward
        // the target set by volume.
        moveDirection.x = moveSpeedX;
        moveDirection.y = moveSpeedY;
    }
    /// <summary>
    /// 死亡事件
    /// </summary>
    private void HeroDie()
    {
        Debug.Log("herodie");
        // Once the state is die, Update returns early and JumpClick ignores input.
        CurState = HeroState.die;
    }

    /// <summary>
    /// 完成一局游戏
    /// </summary>
    private void FinishRun()
    {
        // isFinish makes Update return early and blocks JumpClick, so the hero freezes where it
        // finished.
        isFinish = true;

        StopWalk();
        SmileEye();

        GameSoundMgr.instance.PlayFinishSound();
    }

    /// <summary>
    /// 隐藏主角，3秒后消除自己
    /// </summary>
    /// <returns></returns>
    private IEnumerator HideHero()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 超出底线事件（DOTween生成的）
    /// </summary>
    private void OverRun()
    {
        // isOver likewise stops Update and jumping.
        isOver = true;
    }

    /// <summary>
    /// 进入下一关 事件
    /// </summary>
    private void ArriveEnd()
    {
        isArriveEnd = true;
    }
    #endregion

    /// <summary>
    /// 初始化开始游戏
    /// </summary>
    void Start()
    {
        openEye();

        // Restores the saved sensitivity before the first Update reads lingmin.
        bar.Value = PlayerPrefs.GetFloat("lingmin", 0.5f);

        CurState = HeroState.stand;

        // OnEnable has already run, so this hero's handlers are subscribed before the event is
        // raised.
        Singleton<GameEvent>.Instance.startRun();
    }

    /// <summary>
    /// 连接脚步骨骼动画
    /// </summary>
    /// <param name="state"></param>
    protected override void ChangeState(HeroState state)
    {
        // A state change only updates sprites here; movement is handled in Update.
        ChangeAni(state);
    }

    #region 骨骼动画 方法
    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="state"></param>
    private void ChangeAni(HeroState state)
    {
        switch (state)
        {
            case HeroState.stand:
                StopWalk();
                mouse.SetSprite(mouse_m);

                break;
            case HeroState.run:
                StartWalk();
                mouse.SetSprite(mouse_m);

                break;
            case HeroState.jump:
                StartWalk();
                mouse.SetSprite(mouse_o);
                
                break;
            case HeroState.drop:
                StartWalk();
                mouse.SetSprite(mouse_o);

                break;
            case HeroState.die:
                // StartWalk refreshes the progress bar where the hero fell; the walk then stops.
                StartWalk();
                StopWalk();
                eye.SetSprite(eye_dieStr);
                mouse.SetSprite(mouse_m);

                break;           
            default:
                break;
        }
    }

    /// <summary>
    /// 开始走路
    /// </summary>
    void StartWalk()
    {
        // The bar shows TimeCtrl's progress divided by 100 (_jumpMaxStep); for example, progress
        // 40 shows 0.4.
        progress.value = TimeCtrl.instance.progress / _jumpMaxStep;

        // Stopping first keeps a single walk loop running; the string forms of StopCoroutine and
        // StartCoroutine are used together so the stop can find it.
        StopCoroutine("walk");
        StartCoroutine("walk");
    }

    /// <summary>
    /// 停止走路
    /// </summary>
    void StopWalk()
    {
        StopCoroutine("walk");
        body.SetSprite(body_standStr);
    }

    /// <summary>
    /// 走路动画
    /// </summary>
    /// <returns></returns>
    IEnumerator walk()
    {
        // Four frames at 0.08 s make a 0.32 s run cycle that repeats until StopWalk.
        float frameTime = 0.08f;
        while (true)
        {
            for (int i = 0; i < body_run_Strs.Length; i++)
            {
                body.SetSprite(body_run_Strs[i]);

                yield return new WaitForSeconds(frameTime);
            }
        }
    }

    /// <summary>
    /// 睁眼
    /// </summary>
    void openEye()
    {
        // Resets the rotation that SmileEye leaves on the eye before showing the open sprite.
        eye.transform.localEulerAngles = Vector3.zero;
        eye.transform.localEulerAngles = Vector3.zero;

        eye.SetSprite(eye_openStr);
        eye.SetSprite(eye_openStr);

    }

    void CloseEye()
    {
        eye.transform.localEulerAngles = Vector3.zero;
        eye.transform.localEulerAngles = Vector3.zero;
        eye.SetSprite(eye_closeStr);
        eye.SetSprite(eye_closeStr);
    }

    void SmileEye()
    {
        eye.SetSprite(eye_closeStr);
        eye.SetSprite(eye_closeStr);

        // The second assignment wins, so the closed eye ends rotated -90 degrees about z.
        eye.transform.localEulerAngles = Vector3.forward * 90;
        eye.transform.localEulerAngles = Vector3.back * 90;
    }
    #endregion

    #region 移动相关 方法
    public void HeadTouckUp()
    {
        if (CurState != HeroState.die)
        {
            // Overwrites vertical speed with 3 unless the hero is dead, whatever it was before.
            moveDirection.y = 3.0f;
        }
    }

    public void TouchFloor()
    {
    }
    #endregion

    #region 复活 方法
    public void Revive()
    {
        try
        {
            // Clearing the shared flag lets OnTriggerEnter here and in HeroTrigger react to
            // hazards again.
            HeroTrigger.IsDied = false;
            openEye();
            // DieAni ends with the renderers hidden (its last pass, i = 4, sets show to false);
            // ShowBody turns them back on in each of the next ten frames.
            StartCoroutine("ShowBody");

            body.GetComponent<Renderer>().enabled = true;
            eye.GetComponent<Renderer>().enabled = true;
            mouse.GetComponent<Renderer>().enabled = true;

            // ReviveMgr chooses the point from where the hero died, and the camera is then given
            // that same point.
            transform.position = ReviveMgr.instance.GetRevivePoints(transform.position);
            MonoSingleton<CameraMove_zh>.Instance.CheckReviveMgr(transform.position);
            // The controller comes back after the move, so it resumes from the revive point in
            // stand state with zero velocity.
            heroCtrller.enabled = true;
            CurState = HeroState.stand;
            moveDirection.x = 0;
            moveDirection.y = 0;

            if (heroCtrller.GetComponent<BoxCollider>())
            {
                heroCtrller.GetComponent<BoxCollider>().enabled = true;
            }
        }
        catch (System.Exception)
        {
            // If any revive step throws, the exception is dropped and only the renderers are
            // turned back on; the flag, position and controller keep whatever state the failing
            // step reached.
            body.GetComponent<Renderer>().enabled = true;
            eye.GetComponent<Renderer>().enabled = true;
            mouse.GetComponent<Renderer>().enabled = true;
        }
    }

    IEnumerator ShowBody()
    {
        for (int i = 0; i < 10; i++)
        {
            body.GetComponent<Renderer>().enabled = true;
            eye.GetComponent<Renderer>().enabled = true;
            mouse.GetComponent<Renderer>().enabled = true;

            // yield return 1 waits for a single frame.
            yield return 1;
        }
    }
    #endregion

    #region 碰撞 方法
    /// <summary>
    /// 执行跳跃动作
    /// </summary>
    /// <param name="speed"></param>
    void JumpClick(float speed)
    {
        // Jumps only from run: a hero that is dead, finished, out of bounds, jump-disabled or
        // already jumping is ignored, and the stand and drop states fall through the inner check.
        if (CurState != HeroState.die && !isFinish && !isOver && isJumpEnable && CurState != HeroState.jump)
        {
            if (CurState == HeroState.run)
            {
                CurState = HeroState.jump;

                // The speed becomes the upward velocity, which Update then reduces by gravity each
                // frame.
                moveDirection.y = speed;

                GameSoundMgr.Instance.PlayJumpSound();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // While IsDied is set no trigger here has any effect, including Finish and movefloor,
        // until Revive clears it.
        if (HeroTrigger.IsDied)
        {
            return;
        }

        if (other.gameObject.CompareTag("Finish"))
        {
            Singleton<GameEvent>.Instance.finishRun();
        }
        else if (other.gameObject.CompareTag("die"))
        {
            HeroDieEvent();
        }
        else if (other.gameObject.CompareTag("monster"))
        {
            if (HeroTrigger.IsDied)
            {
                return;
            }
            HeroTrigger.IsDied = true;
            HeroDieEvent();
        }
        else if (other.gameObject.CompareTag("movefloor"))
        {
            isInMoveFoor = true;
            // The hero is parented to the floor trigger's parent so the platform's motion carries
            // it; OnTriggerExit detaches it back to the scene root.
            moveFloor = other.transform.parent;

            heroCtrller.transform.SetParent(moveFloor);
            enterPos = heroCtrller.transform.localPosition;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("movefloor"))
        {
            isInMoveFoor = false;
            moveFloor = null;

            heroCtrller.transform.SetParent(null);
        }
    }

    public void HeroDieEvent()
    {
        if (isTest)
        {
            // Test mode teleports the hero to HeroBase's safePos and skips every death step.
            transform.position = safePos;
            return;
        }

        HeroTrigger.IsDied = true;

        // Among its subscribers is this hero's HeroDie handler, which sets CurState to die.
        Singleton<GameEvent>.Instance.heroDie();

        // Disabling the controller halts Move and its collisions; Revive enables it again.
        heroCtrller.enabled = false;

        if (heroCtrller.GetComponent<BoxCollider>())
        {
            Debug.Log("enable false");
            heroCtrller.GetComponent<BoxCollider>().enabled = false;
        }

        StartCoroutine("DieAni");
    }

    IEnumerator DieAni()
    {
        // Waits one frame before showing the dead face.
        yield return 1;
        eye.SetSprite(eye_dieStr);
        mouse.SetSprite(mouse_m);

        yield return new WaitForSeconds(0.3f);
        GameSoundMgr.instance.PlayDieSound();
        bool show = false;
        // Five passes 0.1 s apart: i = 0 hidden, 1 shown, 2 hidden, 3 shown, 4 hidden, so the hero
        // stays invisible until Revive.
        for (int i = 0; i < 5; i++)
        {
            show = (i % 2 == 1);
            body.GetComponent<Renderer>().enabled = show;
            eye.GetComponent<Renderer>().enabled = show;
            mouse.GetComponent<Renderer>().enabled = show;

            yield return new WaitForSeconds(0.1f);
        }
    }

    #endregion

    #region // 主角控制游戏框
    Vector3 actived_force = Vector3.zero;

    void Update()
    {
        // Nothing moves once the hero has finished, gone out of bounds or died.
        if (isFinish || isOver || CurState == HeroState.die)
        {
            return;
        }

        // Below moveMinStep the x target is 0. Between the thresholds it rises linearly: at
        // lingmin 0.5, a volume of 27.5 gives 0.9 + (27.5 - 5) / 45 * 2.5 = 2.15. A volume exactly
        // equal to moveMinStep fails both strict tests and takes the last branch.
        if (volume < moveMinStep)
        {
            moveDirection = Vector3.SmoothDamp(moveDirection, new Vector3(0, moveDirection.y, moveDirection.z), ref smoothVelocity, smoothTime);
        }
        else if (volume > moveMinStep && volume < moveMaxStep)
        {
            moveDirection = Vector3.SmoothDamp(moveDirection, new Vector3(moveSpeedInit + (volume - moveMinStep) / (moveMaxStep - moveMinStep) * moveSpeedLimit, moveDirection.y, moveDirection.z), ref smoothVelocity, smoothTime);
        }
        else
        {
            // Above the band the target stays at the 3.4 reached at the band's top.
            moveDirection = Vector3.SmoothDamp(moveDirection, new Vector3(moveSpeedInit + moveSpeedLimit, moveDirection.y, moveDirection.z), ref smoothVelocity, smoothTime);
        }

        // No jump below jumpMinStep. Above it, the impulse maps volume linearly from moveMinSpeedY
        // toward moveMaxSpeedY at jumpMaxStep. The last branch uses the same formula, so a volume
        // past 100 gives speeds beyond moveMaxSpeedY, and a volume equal to jumpMinStep gives
        // exactly moveMinSpeedY.
        if (volume < jumpMinStep)
        {
        }
        else if (volume > jumpMinStep && volume < jumpMaxStep)
        {
            JumpClick(moveMinSpeedY + (volume - jumpMinStep) / (jumpMaxStep - jumpMinStep) * (moveMaxSpeedY - moveMinSpeedY));
        }
        else
        {
            JumpClick(moveMinSpeedY + (volume - jumpMinStep) / (jumpMaxStep - jumpMinStep) * (moveMaxSpeedY - moveMinSpeedY));
        }

        // State follows motion: grounded with x at most 0.05 is stand, otherwise run; in the air,
        // rising is jump and falling or level is drop. The jump state set by JumpClick is replaced
        // here in the same frame, since isGrounded still reflects the previous Move.
        if (heroCtrller.isGrounded)
        {
            if (moveDirection.x <= 0.05f)
                CurState = HeroState.stand;
            else
            {
                CurState = HeroState.run;
            }
        }
        else if (moveDirection.y > 0)
        {
            CurState = HeroState.jump;
        }
        else
        {
            CurState = HeroState.drop;
        }

        if (CurState == HeroState.stand)
        {
            // Standing zeroes x so the hero does not drift.
            if (moveDirection.x != 0)
                moveDirection.x = 0;
            // Gravity pulls y down only while it is above moveSpeedY, so moveSpeedY is the lowest
            // vertical speed the hero reaches.
            if (moveDirection.y > moveSpeedY)
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }
            heroCtrller.Move(moveDirection * Time.deltaTime);
        }
        else if (CurState != HeroState.die)
        {
            if (moveDirection.y > moveSpeedY)
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }
            heroCtrller.Move(moveDirection * Time.deltaTime);
        }
    }
    #endregion
}
