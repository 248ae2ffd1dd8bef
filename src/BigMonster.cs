/*
 * Patrols the object along local X between MaxLeftX and MaxRightX at a constant speed, unless
 * IsStatic is set. Each DOTween leg starts the opposite leg when it completes. The first leg
 * always heads to MaxLeftX.
 */
using UnityEngine;
using DG.Tweening;

public class BigMonster : MonoBehaviour
{
    [Header("是否静止")]
    public bool IsStatic;
    [Header("移动速度")]
    public float MoveSpeed;
    [Header("向左边移动的最大坐标")]
    public float MaxLeftX;
    [Header("向右边移动的最大坐标")]
    public float MaxRightX;

    void Awake()
    {
        if (IsStatic)
        {
            return;
        }
        DoMoveX(MaxLeftX);
    }

    /// <summary>
    /// 运动x轴
    /// </summary>
    void DoMoveX(float MoveTo)
    {
       // Duration is distance over speed, so speed stays constant. From x 0 to MaxLeftX -4 at
       // MoveSpeed 2, this leg takes 2 seconds.
       Tween t = transform.DOLocalMoveX(MoveTo, Mathf.Abs(MoveTo - transform.localPosition.x) / MoveSpeed).SetEase(Ease.Linear);
        t.OnComplete(delegate
        {
            // The finished target picks the next one, so the back-and-forth never stops on its
            // own.
            if (MoveTo == MaxLeftX)
            {
                DoMoveX(MaxRightX);
            }
            else
            {
                DoMoveX(MaxLeftX);
            }
        });
    }
 
}
