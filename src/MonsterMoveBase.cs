/*
 * Moves an obstacle or monster in one of the MoveDirection patterns while the hero is within a
 * horizontal range. Start records the start position and sets the signs of moveSpeed and
 * moveSpeedY from the direction. Each Update checks the hero's range, runs CheckMove and updates
 * isAct. The first entry into range calls the virtual StartMove for subclasses. CheckMove
 * translates the object each frame, reverses bouncing patterns at half the distance limit, and
 * latches to a stop once the distance from the start reaches the limit.
 */
using UnityEngine;
using System.Collections;

public class MonsterMoveBase : MonoBehaviour
{
    bool _isAct;
    /// <summary>
    /// Only the false-to-true transition calls StartMove, before the new value is stored. Setting
    /// it true again each frame does nothing more. Going false then true again calls StartMove
    /// again.
    /// </summary>
    protected bool isAct
    {
        get { return _isAct; }
        set
        {
            if (_isAct != value)
            {
                if (_isAct == false)
                {
                    StartMove();
                }
                _isAct = value;
            }

        }
    }
    /// <summary>
    /// Hook for subclasses, called each time the hero comes into range.
    /// </summary>
    protected virtual void StartMove()
    {

    }

    protected Transform hero;
    protected BoxCollider triggerBox;
    [Header("相对于自身或世界运动 :")]
    public Space space;
    [Header("X轴移动速度 :"), Range(0, 50)]
    public float moveSpeed = 2;

    [Header("Y轴移动速度 :"), Range(0, 50)]
    public float moveSpeedY = 1;
    [Header("旋转速度(仅单类运动可用) :"), Range(-100, 100)]
    public int rotateSpeed = 5;

    [Header("与英雄相距该距离开始移动 :")]
    public float actDistanceWithHero = 10;
    protected float stopDistanceWithHero = 1000;

    [Header("障碍移动方向 :")]
    public MoveDirection moveDirction = MoveDirection.right;
    [Header("移动距离上限 (斜向以X轴为准) :"), Range(0, 50)]
    public float moveDictanceLimit = 3;

    protected Vector3 initPos;

    tk2dSprite mSprite;
    bool isLimit = false;
    
    /// <summary>
    /// Expects child objects named "Sprite" and "Trigger". HeroCtrl.instance must exist when this
    /// runs.
    /// </summary>
    protected void Start()
    {
        mSprite = transform.FindChild("Sprite").GetComponent<tk2dSprite>();
        gameObject.layer = 8;
        hero = HeroCtrl.instance.transform;

        // Falls back to this object's own transform, so later range checks compare the object with
        // itself.
        if (hero == null)
        {
            hero = this.transform;
        }

        if (GetComponent<BoxCollider>())
        {
            triggerBox = GetComponent<BoxCollider>();
        }
        if (transform.FindChild("Trigger").GetComponent<BoxCollider>())
        {
            transform.FindChild("Trigger").GetComponent<BoxCollider>().size = new Vector3(0.54f, 0.54f, 1f);
        }
        #region 初始化各方向上的参数值
        // Every distance-limit and bounce check is measured from this captured world position.
        initPos = transform.position;
        // Speeds are made non-negative first, then negated for left and down directions. For
        // example, left with moveSpeed 2 becomes -2, and leftDown also gets a negative moveSpeedY.
        moveSpeed = Mathf.Abs(moveSpeed);
        moveSpeedY = Mathf.Abs(moveSpeedY);
       
        if(moveDirction == MoveDirection.leftRight||moveDirction == MoveDirection.left
            ||moveDirction == MoveDirection.leftDown
            ||moveDirction == MoveDirection.leftUp)
        {
            moveSpeed = -Mathf.Abs(moveSpeed);
        }
        if (moveDirction == MoveDirection.down || moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.rightDown
            || moveDirction == MoveDirection.leftUp_RightDown)
        {
            moveSpeedY = -Mathf.Abs(moveSpeedY);
        }
        #endregion
    }

    void Update()
    {
        // Below world Y -2, the object is neither moved nor has its active state changed.
        if (transform.position.y < -2)
        {
            return;
        }
        // Only X is compared. An object at x 20 with actDistanceWithHero 10 acts while the hero's
        // x is strictly between 10 and 30.
        if (hero.position.x > transform.position.x - actDistanceWithHero
            && hero.position.x < transform.position.x + actDistanceWithHero)
        {
            // Movement happens before isAct flips, so on the frame the hero enters range the
            // object moves once before StartMove runs.
            CheckMove();
            isAct = true;
        }
        else
        {
            isAct = false;
        }
    }


    void CheckMove()
    {
        // With both speeds zero nothing moves, and the sprite also does not spin.
        if (moveSpeed == 0 && moveSpeedY == 0)
        {
            return;
        }
        if (isLimit == false)
        {
            // Once the straight-line distance from initPos reaches the limit, any overshoot is
            // pulled back onto the limit. isLimit is then set, and every later call returns early,
            // so motion stops for good. Example: start (0,0), limit 3, position (3.2,0) snaps to
            // (3,0).
            if (Vector3.Distance(transform.position, initPos) >= moveDictanceLimit)
            {
                if (Vector3.Distance(transform.position, initPos) > moveDictanceLimit)
                {
                    transform.position = Vector3.Normalize(transform.position - initPos) * moveDictanceLimit + initPos;
                }
                isLimit = true;
                return;
            }
        }
        else
        {
            return;
        }


        // Spin rate scales with horizontal speed: |moveSpeed| 2 gives 320 degrees per second.
        mSprite.transform.Rotate(Util.Vector3Forward * Mathf.Abs(moveSpeed) * 160 * Time.deltaTime, space);
        if(moveDirction == MoveDirection.left||moveDirction == MoveDirection.right
            ||moveDirction == MoveDirection.leftRight)
        {
            // The bounce turns at half the limit on each side. With limit 3 it turns at initPos.x
            // ± 1.5, so the pure-X distance never reaches the full limit.
            if (moveDirction == MoveDirection.leftRight)
            {
                if (transform.position.x + moveDictanceLimit / 2 < initPos.x)
                {
                    moveSpeed = Mathf.Abs(moveSpeed);
                    CheckSprite();
                }
                if (transform.position.x - moveDictanceLimit / 2 > initPos.x)
                {
                    moveSpeed = -Mathf.Abs(moveSpeed);
                    CheckSprite();
                }
            }
            transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, space);
            
        }
        if (moveDirction == MoveDirection.up || moveDirction == MoveDirection.down
            || moveDirction == MoveDirection.upDown)
        {
            #region 纵向移动
            // Same half-limit bounce as horizontal movement, applied to Y and moveSpeedY.
            if (moveDirction == MoveDirection.upDown)
            {
                if (transform.position.y + moveDictanceLimit / 2 < initPos.y)
                {
                    moveSpeedY = Mathf.Abs(moveSpeedY);
                    CheckSprite();
                }
                if (transform.position.y - moveDictanceLimit / 2 > initPos.y)
                {
                    moveSpeedY = -Mathf.Abs(moveSpeedY);
                    CheckSprite();
                }
            }
            transform.Translate(Util.Vector3Up * moveSpeedY * Time.deltaTime, space);
            #endregion
        }
        if (moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.leftUp
            || moveDirction == MoveDirection.rightDown || moveDirction == MoveDirection.rightUp
            || moveDirction == MoveDirection.leftDown_RightUp || moveDirction == MoveDirection.leftUp_RightDown)
        {
            #region 斜向移动
            // One-way diagonals keep the signs chosen here or in Start and run until the distance
            // limit latches.
            if (moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.leftUp)
            {
                moveSpeed = -Mathf.Abs(moveSpeed);
            }
            else if (moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.rightDown)
            {
                moveSpeedY = -Mathf.Abs(moveSpeedY);
            }
            else if (moveDirction == MoveDirection.leftDown_RightUp || moveDirction == MoveDirection.leftUp_RightDown)
            {
                // Bouncing diagonals reverse both axes together when X passes initPos.x ± limit/2.
                // leftDown_RightUp pairs rightward with up, and leftUp_RightDown pairs rightward
                // with down.
                if (transform.position.x + moveDictanceLimit / 2 < initPos.x)
                {
                    //向右移动
                    moveSpeed = Mathf.Abs(moveSpeed);
                    if (moveDirction == MoveDirection.leftDown_RightUp)
                    {
                        moveSpeedY = Mathf.Abs(moveSpeedY);
                    }
                    else if (moveDirction == MoveDirection.leftUp_RightDown)
                    {
                        moveSpeedY = -Mathf.Abs(moveSpeedY);
                    }
                    CheckSprite();
                }
                if (transform.position.x - moveDictanceLimit / 2 > initPos.x)
                {
                    //向左移动
                    moveSpeed = -Mathf.Abs(moveSpeed);
                    if (moveDirction == MoveDirection.leftDown_RightUp)
                    {
                        moveSpeedY = -Mathf.Abs(moveSpeedY);
                    }
                    else if (moveDirction == MoveDirection.leftUp_RightDown)
                    {
                        moveSpeedY = Mathf.Abs(moveSpeedY);
                    }
                    CheckSprite();
                }
            }
            // X and Y are applied as two separate translations in the same frame, giving the
            // diagonal.
            transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, space);
            transform.Translate(Util.Vector3Up * moveSpeedY * Time.deltaTime, space);
            #endregion
        }
    }
    void CheckSprite()
    {
    }
    void OnTriggerEnter(Collider collider)
    {
        if(moveDirction == MoveDirection.stop)
        {
            return;
        }
    }

    IEnumerator WaitForChange()
    {
        triggerBox.enabled = false;
        yield return 1;
        triggerBox.enabled = true;

    }

}

public enum MoveDirection
{
    stop,
    left,
    right,
    leftRight,
    up,
    down,
    upDown,
    leftDown,
    leftUp,
    rightDown,
    rightUp,
    leftDown_RightUp,
    leftUp_RightDown
}
