/*
 * Keeps two sets of background transforms wrapping around the camera on the x axis so a few tiles
 * scroll endlessly. Each frame, an element farther than its threshold to the camera's left is
 * placed one spacing right of the previous array element, and one too far right is placed one
 * spacing left of the next, with indices wrapping at both ends.
 */
using UnityEngine;

public class BGMove : MonoBehaviour
{
	public Transform camera;

	public Transform[] wu;

	public Transform[] yun;

	private float wuOffset = 5.6f;

	private float wuOffset2 = 3.7331f;

	private float yunOffset = 5f;

	private float yunOffset2 = 3.32f;

	private void Start()
	{
	}

	private void Update()
	{
		for (int i = 0; i < wu.Length; i++)
		{
			int prev = i - 1;
			int next = i + 1;
			if (i == 0)
			{
				prev = wu.Length - 1;
			}
			if (i == wu.Length - 1)
			{
				next = 0;
			}
			// Example: camera at x=10 and wu[i] at x=4.4 gives -5.6, so wu[i] moves to wu[prev].x
			// + 3.7331.
			if (wu[i].position.x - camera.position.x <= -wuOffset)
			{
				wu[i].position = wu[prev].position + Vector3.right * wuOffset2;
			}
			else if (wu[i].position.x - camera.position.x >= wuOffset)
			{
				wu[i].position = wu[next].position - Vector3.right * wuOffset2;
			}
		}
		for (int j = 0; j < yun.Length; j++)
		{
			int prev = j - 1;
			int next = j + 1;
			if (j == 0)
			{
				prev = yun.Length - 1;
			}
			if (j == yun.Length - 1)
			{
				next = 0;
			}
			if (yun[j].position.x - camera.position.x <= -yunOffset)
			{
				yun[j].position = yun[prev].position + Vector3.right * yunOffset2;
			}
			else if (yun[j].position.x - camera.position.x >= yunOffset)
			{
				yun[j].position = yun[next].position - Vector3.right * yunOffset2;
			}
		}
	}
}
