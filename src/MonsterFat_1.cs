/*
 * Spawns a row of three monsters under birthPos the first time a Player-tagged collider enters
 * this trigger, and moves them back to their starting offsets whenever the Revive event fires.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterFat_1 : MonoBehaviour 
{
	public MonsterMoveBase monsterPre;
	public Transform birthPos;
	/// <summary> 生成的数量 </summary>
	const int num = 3;
	
	bool hasCreate;
	
	/// <summary> 间隔时间 </summary>
	float durationTime = 2f;

	/// <summary>
	/// Local x offsets of the three monsters along birthPos, set 1.4 apart.
	/// </summary>
	float[] pos = new float[] { 0, 1.4f, 2.8f};
	GameObject[] monsterTmps = new GameObject[num];

	private void OnEnable()
	{
		Singleton<GameEvent>.Instance.Revive += Revive;
	}
	private void OnDisable()
	{
		Singleton<GameEvent>.Instance.Revive -= Revive;
	}

	void Revive()
	{
		for (int i = 0; i < num; i++)
		{
			// Skips slots that are still empty because nothing has spawned yet.
			if (monsterTmps[i] != null)
			{
				monsterTmps[i].transform.localPosition = Vector3.right * pos[i];
			}
		}
	}

	private void CreateMonster()
	{
		for (int i = 0; i < num; i++)
		{
			monsterTmps[i] = Instantiate(monsterPre.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			Debug.Log(monsterTmps[i]);
			Debug.Log(birthPos);

			monsterTmps[i].transform.SetParent(birthPos);
			monsterTmps[i].transform.localPosition = Vector3.right * pos[i];
            
        }
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player"))            
		{
			if (!hasCreate)
			{
				hasCreate = true;

				CreateMonster();
			}            
		}
	}
}
