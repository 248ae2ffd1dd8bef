/*
 * Holds a hero's tuning values and routes every state change through one property. Setting
 * CurState to a new state first records a recovery point if the old state was run or stand, then
 * stores the new state and calls the overridable ChangeState hook.
 */
using UnityEngine;

public class HeroBase : MonoBehaviour {

    // 英雄状态：站立 奔跑 跳跃 掉落 死亡
    public enum HeroState { stand, run, jump, drop, die }

    [Header("英雄当前状态")]
    public HeroState curState;

    [Header("X轴移动速度 :")]
    public float moveSpeedX = 1.5f;

    [Header("Y轴下落速度限制 :")]
    public float moveSpeedY = -6f;

    [Header("Y轴最小起跳速度限制 :")]
    public float moveMinSpeedY = 1f;

    [Header("Y轴最大起跳速度限制 :")]
    public float moveMaxSpeedY = 3f;

    [Header("单跳Y轴速度 :")]
    public float jumpSingleSpeedY = 11f;

    [Header("连跳Y轴速度 :")]
    public float jumpCombSpeedY = 11f;

    [Header("小跳Y轴速度 :")]
    public float jumpSmallSpeedY = 8f;

    [Header("连跳次数限制 :")]
    public int jumpNumLimit = 2;

    [Header("重力指数 :")]
    public float gravity = 2.5f;

    [Header("连跳是否翻滚 :")]
    public bool isJumpCombRoll = true;

    [Header("连跳是否翻滚 :")]
    public float hideTimeForDie = 0.3f;

    protected int jumpCount;

    /// <summary>
    /// Recovery point, written only by the CurState setter.
    /// </summary>
    protected Vector3 safePos;
    // *******************************函数****************************
    protected HeroState CurState
    {
        get { return curState; }

        set  //在这里加了一个判断状态是否改变
        {
            // Assigning the current state again does nothing, so ChangeState runs only on real
            // transitions.
            if (value != curState)
            {
                // 开始奔跑或下落时的坐标作为修复点位置
                if (curState == HeroState.run || curState == HeroState.stand)
                {
                    // The check reads the outgoing state because curState is not updated yet;
                    // leaving run at (2,0,0) stores (1.2,0.5,0).
                    safePos = transform.position + new Vector3(-0.8f, 0.5f, 0);
                }

                curState = value;
                // Runs after curState is updated, so overrides see the new state in both the
                // argument and the field.
                ChangeState(curState);

            }
        }
    }

    protected virtual void ChangeState(HeroState curState)
    {

    }
}
