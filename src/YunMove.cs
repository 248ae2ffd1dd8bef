using UnityEngine;

public class YunMove : MonoBehaviour {
    public float moveSpeed = 0.3f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Moves left at moveSpeed world units per second, independent of frame rate.
        this.transform.Translate(Util.Vector3Left * moveSpeed * Time.deltaTime, Space.World);
	}
}
