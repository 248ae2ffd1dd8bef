/*
 * Lets a floor piece fall after the player touches it, and puts it back on the game's Revive
 * event. A trigger starts a timed coroutine that switches gravity on, and Revive undoes all of it.
 */
using UnityEngine;
using System.Collections;

public class FloorDrop : MonoBehaviour 
{
	private bool hasEnter;
	private Vector3 InitPos;
	private float waitDropTime = 2.5f;

	void Start ()
	{
		InitPos = transform.position;
	}
	void OnEnable()
	{
		Singleton<GameEvent>.Instance.Revive += Revive;
	}
	void OnDisable()
	{
		Singleton<GameEvent>.Instance.Revive -= Revive;
	}
	void Revive()
	{
		hasEnter = false;
		transform.position = InitPos;
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Stopping by name works only because DropFloor was started by its string name.
		StopCoroutine("DropFloor");
	}
    void  OnTriggerEnter ( Collider  other   )  
	{
		Debug.Log("~~~~~~~~~~~~OnTriggerEnter   FloorDrop");
		if (other.gameObject.CompareTag("Player") && !hasEnter)
		{
			hasEnter = true;
			StartCoroutine("DropFloor");
		}
    }
	IEnumerator DropFloor()
	{
		yield return new WaitForSeconds(waitDropTime);
		GetComponent<Rigidbody>().useGravity = true;
		yield return new WaitForSeconds(5f);
		GetComponent<Rigidbody>().useGravity = false;
	}
	
}
