/*
 * Builds the level geometry from Resources under GameMap, choosing the method by
 * GlobalData.gameMode in Start. Level mode instantiates one Level_N prefab, sets the finish
 * distance on TimeCtrl and registers its revive points. Endless mode lays Chunk_N prefabs end to
 * end, each starting at the previous chunk's End child, and registers each chunk's revive points
 * with ReviveMgr. CreateEndlessMap is public so that more chunks can be appended later. All pieces
 * are parented under a Map object created in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapLoader : MonoBehaviour
{

    #region 常量
    private string MapPath = "GameMap";

    /// <summary>
    /// Endless mode first places 3 chunks, with indices drawn from 0 to 6, since the int form of
    /// Random.Range excludes its upper bound.
    /// </summary>
    private const int endlessInitChunkNum = 3;
    private const int endlessChunkNum = 7;
    #endregion

    #region 骨骼节点
    private List<string> ChunkList;
    #endregion

    #region 变量
    private Vector3 CreatePos = Vector3.zero;

    private GameObject tempChunkObj;
    #endregion

    #region 无尽模式变量
    /// <summary>无尽模式 上一个chunk的结束坐标</summary>
    private Vector3 endlessPreChunkEndPos = Vector3.zero;
    #endregion

    #region 无尽模式属性
    public float mapEndPos
    {
        get
        {
            return endlessPreChunkEndPos.x;
        }
    }
    #endregion

    #region 无尽模式骨骼节点
    private List<int> endlessChunkList = new List<int>();

    private List<Transform> endlessTrans = new List<Transform>();
    #endregion

    #region MonoBehaviour方法
    private Transform MapContent;

    public static MapLoader instance;
    private void Awake()
    {
        instance = this;
        GameObject tmpGO = new GameObject();
        tmpGO.name = "Map";
        MapContent = tmpGO.transform;
    }

    void Start()
    {
        LoadMap();
    }
    #endregion

    /// <summary>
    /// 根据游戏模式确定加载地图的方式
    /// </summary>
    void LoadMap()
    {
        Debug.Log("UISceneMgr.gameMode:" + GlobalData.gameMode);
        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            CreateLevelMap();
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            CreateEndlessMap();
        }
    }

    #region 关卡
    /// <summary>
    /// 创建地图
    /// </summary>
    void CreateLevelMap()
    {
        Debug.Log("endlessChunkList:" + endlessChunkList.Count);
        if (endlessChunkList.Count == 0)
        {
            tempChunkObj = Instantiate(Resources.Load(string.Format("{0}/Level/Level_{1}", MapPath, GlobalData.curLevel)), CreatePos, Quaternion.identity) as GameObject;
            // Passing false keeps the prefab's local placement under Map.
            tempChunkObj.transform.SetParent( MapContent, false);

            // Total progress is the Finish-tagged object's x minus 0.5; for example, a finish at x
            // = 120.5 gives 120.
            TimeCtrl.instance.totalProgress = GameObject.FindGameObjectWithTag("Finish").transform.position.x - 0.5f;

            ReviveMgr.instance.AddLevelRevivePoints(tempChunkObj.transform.FindChild("RevivePoints"));
        }
    }
    #endregion

    #region 无尽
    /// <summary>
    /// 无尽模式创建地图
    /// </summary>
    public void CreateEndlessMap()
    {
        if (endlessChunkList.Count == 0)//初始化
        {
            for (int i = 0; i < endlessInitChunkNum; i++)
            {
                // Starting from 0 means chunk 0 is always placed first; later passes redraw until
                // the index is unused, so the first three chunks are all different.
                int tmp_index = 0;
                //  解决随机重复问题                    
                while (endlessChunkList.Contains(tmp_index))
                {
                    tmp_index = UnityEngine.Random.Range(0, endlessChunkNum);
                }
                endlessChunkList.Add(tmp_index);
                
                if (endlessChunkList.Count == 0)
                {
                    CreateEndlessChunk(tmp_index, true);
                }
                else
                {
                    CreateEndlessChunk(tmp_index);
                }
            }
        }
        else
        {
            int tmp_index = UnityEngine.Random.Range(0, endlessChunkNum);
            // Each later chunk differs from the two before it: after 2 and 5, only 0, 1, 3, 4 or 6
            // can follow.
            while (tmp_index == endlessChunkList[endlessChunkList.Count - 1] || tmp_index == endlessChunkList[endlessChunkList.Count - 2])
            {
                tmp_index = UnityEngine.Random.Range(0, endlessChunkNum);
            }

            endlessChunkList.Add(tmp_index);
            CreateEndlessChunk(tmp_index);//按照随机下来的数，依次加载数字为该数字的地图                               
        }
    }
    /// <summary>
    /// 根据编号生成无限模式的chunk
    /// </summary>
    /// <param name="index">chunk编号</param>
    /// <param name="isFirst">是否第一个</param>
    private void CreateEndlessChunk(int index, bool isFirst = false)
    {
        tempChunkObj = Instantiate(Resources.Load(string.Format("{0}/Endless/Chunk_{1}", MapPath, index)), CreatePos, Quaternion.identity) as GameObject;
        tempChunkObj.transform.parent = MapContent;
        // The first chunk, with no previous end recorded, sits at x = -2.5; each later one starts
        // at the previous chunk's End, which also feeds mapEndPos.
        if (endlessPreChunkEndPos == Vector3.zero)
        {
            tempChunkObj.transform.position = Vector3.left * 2.5f;
        }
        else
        {
            tempChunkObj.transform.position = endlessPreChunkEndPos;
        }
        endlessPreChunkEndPos = tempChunkObj.transform.FindChild("End").position;

        endlessTrans.Add(tempChunkObj.transform.FindChild("End"));
        ReviveMgr.instance.AddEndlessRevivePoints(tempChunkObj.transform.FindChild("RevivePoints"));
    }
    #endregion
}
