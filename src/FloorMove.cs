/*
 * Moves a platform each frame in a chosen direction while the hero is within range on the X axis.
 * Start fixes the signs of the two speeds from that direction. CheckMove then flips those signs in
 * the bounded modes, so the platform bounces around its starting position.
 */
using UnityEngine;

public class FloorMove : MonoBehaviour 
{
	protected bool isAct;
	protected Transform hero;
	protected Vector3 initPos;
	[Range(0,50)][Header("X轴移动速度 :")]
	public float moveSpeed = 2;
	[Range(0,50)][Header("Y轴移动速度 :")]
	public float moveSpeedY = 2;
	/// <summary>
	/// Movement happens only while hero.x is strictly within ±100 of this object's x.
	/// </summary>
	private float actDistanceWithHero = 100;
	private float stopDistanceWithHero = 100;       //not used
	[Header("障碍移动方向 :")]
	public MoveDirection moveDirction = MoveDirection.right;
	[Header("相对于自身或世界运动 :")]
	public Space space = Space.Self;
	[Range(0,50)][Header("移动距离上限 (斜向以X轴为准) :")]
	public float moveDictanceLimit = 3;
	
	protected void Start ()
	{
		hero = HeroCtrl.instance.transform;
		hero = transform;
		initPos = transform.position;

		// The sign of moveSpeed carries the direction, so it is set here. leftRight starts moving
		// left, and down moves down by using a negative speed along Vector3.up.
		moveSpeed = Mathf.Abs(moveSpeed);
		if (moveDirction == MoveDirection.leftRight ||
            moveDirction == MoveDirection.left ||
            moveDirction == MoveDirection.down)
		{
			moveSpeed = -Mathf.Abs(moveSpeed);
		}
		if (moveDirction == MoveDirection.leftUp_RightDown)
		{
			moveSpeedY = -Mathf.Abs(moveSpeedY);
		}
	}
	void Update()
	{
		if (hero.position.x > transform.position.x -actDistanceWithHero 
		    && hero.position.x < transform.position.x +actDistanceWithHero)
		{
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
		if (moveDirction == MoveDirection.left ||
            moveDirction == MoveDirection.right ||
            moveDirction == MoveDirection.leftRight)
		{
			if (moveDirction == MoveDirection.leftRight)
			{
				// Reverses once it is more than half the limit from the start. With a limit of 3,
				// the speed turns positive when x < initPos.x - 1.5 and negative when x >
				// initPos.x + 1.5. Plain left and right never reverse.
				if (transform.position.x + moveDictanceLimit / 2 < initPos.x)
				{
					moveSpeed = Mathf.Abs(moveSpeed);
				}
				if (transform.position.x - moveDictanceLimit / 2 > initPos.x)
				{
					moveSpeed = -Mathf.Abs(moveSpeed);
				}
			}
			transform.Translate(Vector3.right * moveSpeed * Time.deltaTime, space);
		}
		if (moveDirction == MoveDirection.up ||
            moveDirction == MoveDirection.down ||
            moveDirction == MoveDirection.upDown)
		{
			if (moveDirction == MoveDirection.upDown)
			{
				if (transform.position.y + moveDictanceLimit / 2 < initPos.y)
				{
					// upDown uses moveSpeed, not moveSpeedY, as its vertical speed.
					moveSpeed = Mathf.Abs(moveSpeed);
				}
				if (transform.position.y - moveDictanceLimit / 2 > initPos.y)
				{
					moveSpeed = -Mathf.Abs(moveSpeed);
				}
			}
			transform.Translate(Vector3.up * moveSpeed * Time.deltaTime, space);
		}
		if (moveDirction == MoveDirection.leftDown_RightUp ||
            moveDirction == MoveDirection.leftUp_RightDown)
		{
			// Diagonals bounce on X only, and the Y sign flips with X so the path keeps its slope.
			if (transform.position.x + moveDictanceLimit / 2 < initPos.x)
			{
				moveSpeed = Mathf.Abs(moveSpeed);

				if (moveDirction == MoveDirection.leftDown_RightUp)
				{
					moveSpeedY = Mathf.Abs(moveSpeedY);
				}
				else if (moveDirction == MoveDirection.leftUp_RightDown)
				{
					moveSpeedY = -Mathf.Abs(moveSpeedY);
				}
			}
			if (transform.position.x - moveDictanceLimit / 2 > initPos.x)
			{
				moveSpeed = -Mathf.Abs(moveSpeed);

				if (moveDirction == MoveDirection.leftDown_RightUp)
				{
					moveSpeedY = -Mathf.Abs(moveSpeedY);
				}
				else if (moveDirction == MoveDirection.leftUp_RightDown)
				{
					moveSpeedY = Mathf.Abs(moveSpeedY);
				}
			}
			transform.Translate(Vector3.right * moveSpeed * Time.deltaTime, space);
			transform.Translate(Vector3.up * moveSpeedY * Time.deltaTime, space);
		}
	}
}
