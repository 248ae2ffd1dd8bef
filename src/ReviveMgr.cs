using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Collects revive points and chooses where the hero respawns. Awake publishes the instance. Start
/// records the hero's start position as the fallback. Levels add points by passing in a parent
/// whose children are the points. GetRevivePoints picks from them by X.
/// </summary>
public class ReviveMgr : MonoBehaviour
{
    public static ReviveMgr instance;
    private Vector3 heroInitPos;
    List<Transform> revivePoints = new List<Transform>();

    void Awake()
    {
        instance = this;
    }


    void Start()
    {
        heroInitPos = HeroCtrl.instance.transform.position;
    }



	#region add points
	/// <summary>
	/// Children are appended in hierarchy order. Calling this twice with the same parent adds its
	/// points twice.
	/// </summary>
	public void AddLevelRevivePoints(Transform revivePointParent)
	{
		for (int i = 0; i < revivePointParent.childCount; i++)
		{
			revivePoints.Add(revivePointParent.GetChild(i));
		}
    }

	public void AddEndlessRevivePoints(Transform revivePointParent)
	{
		for (int i = 0; i < revivePointParent.childCount; i++)
		{
			revivePoints.Add(revivePointParent.GetChild(i));
		}
	}
	#endregion

    /// <summary>
    /// 英雄的复活点,0为初始点 其他为重生点
    /// </summary>
    public Vector3 GetRevivePoints(Vector3 pos)
    {
        //按X轴坐标比较, 最远的复活点是最近的
        Vector3 selPos = heroInitPos;
        // Returns the last point in list order whose X is less than pos.x, or the hero's start if
        // none qualifies. With points at x 10, 20 and 30 and pos.x 25, it returns the point at 20.
        for (int i = 0; i < revivePoints.Count; i++)
        {
            Debug.Log("revivePoints.position:" + i + "," + revivePoints[i].position);
            if (pos.x > revivePoints[i].position.x)
            {
                selPos = revivePoints[i].position;
            }
        }
        return selPos;
    }



   
}
