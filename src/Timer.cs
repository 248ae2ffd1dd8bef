/*
 * Runs an action after an optional delay by starting a coroutine on a shared Timer GameObject,
 * which is created on first use.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timer : MonoBehaviour {
	static Timer Instance = null;
	static IEnumerator delayToDo(Action todo, float t) {
		if (t > 0) {
			yield return new WaitForSeconds(t);
		}
		if (todo != null) todo();
	}

	public static void DelayToDo(Action todo, float t = 0) {
		if (Instance == null) {
			Instance = new GameObject("Timer").AddComponent<Timer>();
		}
		Instance.StartCoroutine(delayToDo(todo, t));
	}
}
