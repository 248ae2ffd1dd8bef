/*
 * Moves this object, presumably the camera, to follow the character's x position, and only ever
 * forward. Update handles shaking first: while a shake runs, the object jitters around the
 * position saved by ShakeCamera and the follow step is skipped until StopShake puts it back.
 * Tagged trigger colliders set the distance, centre and finish flags, and IsEnd reports the
 * arrival flag. BackToUI and BackToReStart wait half a second, stop the background sound, call
 * Util.AlphaTo on the Mask, and pass Back or Restart to it to load a scene.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;


public class CameraMove_zh : MonoSingleton<CameraMove_zh>
{

	public tk2dCamera mainCamera;
	public Transform character;
	public GameObject VideoCanvas;

	public GameObject Mask;

	public Vector3 UpDownloadOffset = new Vector3 (0, 1.5f, 0);
	
	public Vector3 CameraOffset = new Vector3 (3.5f, 0, -10);
	
	public Vector3 CenterOffset = new Vector3 (0, 0, 0);
	

	Vector3 cameraVelocity = Vector3.zero;
	
	float CameraSpeed_X = 0.1f;
	
	float CameraSpeed_Y = 0.5f;
	
	float CameraSpeed_ArriveEnd = 0.5f;
	
	float FarZoomFactor = 0.75f; 
	
	float CloseZoomFactor = 0.9f;
	
	float FinishZoomFactor = 1.4f;
	
	float FarZoomFactorSpeed = 0.04f;
	
	float CloseZoomFactorSpeed = 0.02f;
	
	
	Vector3 cameraDelta = Vector3.zero;
	
	Vector3 CameraTargetPos = Vector3.zero;
	
	bool IsFar;
	
	bool IsReadyState = false;
	
	public bool IsStart = false;
	
	bool IsFinish = false;
	
	bool IsArrive = false;
	
	Vector3 CameraStopPos;

	float shakeDecay;

	float shakeIntensity;
	
	Vector3 startShakePosition;
	
	bool isShaking = false;
	
	public int GetStarsNumForKill = 10;

	
	Vector3 LastCameraPos;
	
	Vector3 CameraTargetPosX;
	
	Vector3 CameraTargetPosXY;
	

	void Awake ()
	{
		base.Awake ();
		CameraTargetPosXY.z = -10;

    }

    // Use this for initialization
    void Start ()
	{
		IsReadyState = false;
		IsStart = true;
		IsArrive = false;

        Util.AlphaTo (Mask.gameObject, 1f, 0f, 1f);

    }


	// Update is called once per frame
	void Update ()
	{
		if (isShaking && shakeIntensity <= 0) {
			StopShake ();
		}
		if (isShaking) {
			// The offset is added to startShakePosition, not to the current position, so jitter
			// never builds up; z is left unchanged. With intensity 0.5 and decay 0.25, two
			// jittered frames run (at 0.5 and 0.25), and the next frame stops the shake.
			transform.position = startShakePosition + new Vector3 (Random.Range (-shakeIntensity, shakeIntensity), Random.Range (-shakeIntensity, shakeIntensity), 0);
			shakeIntensity -= shakeDecay;
			// Returning here skips following and the endless-map check while a shake is running.
			return;
		}

        if (IsReadyState) {
			// In the ready state the object drifts right at 0.8 units per second, whatever the
			// character does.
			transform.Translate (Vector3.right * 0.8f * Time.deltaTime); 
		}

		// If the character is behind, nothing moves and no map is requested, so the view never
		// scrolls back.
		if (character.position.x < transform.position.x) return;
		transform.position = new Vector3 (character.position.x, transform.position.y, -10);
			
		if(GlobalData.gameMode == GameModel.ENDLESS){
			// Asks for more map when the camera is within 10 units of the map end: with mapEndPos
			// 100, x 91 gives 101 and triggers it.
			if(transform.position.x+10f > MapLoader.instance.mapEndPos){
				MapLoader.instance.CreateEndlessMap();
			}
		}
    }

    //Camera shake
    public void ShakeCamera(float iShakeIntensity, float iShakeDecay)
    {
		// The rest position is saved only when no shake is running, so a second shake keeps the
		// first rest position instead of a jittered one.
		if (!isShaking) 
		{
			startShakePosition = transform.position;
		}
		
        shakeIntensity = iShakeIntensity;

        shakeDecay = iShakeDecay;
        isShaking = true;
    }

    public Transform GetCharacter()
    {
        return character;
    }

    public void SetCharacter(Transform trans)
    {
        character = trans;
    }


    public void StopShake()
    {
		isShaking = false;
		transform.position = startShakePosition;
		shakeIntensity = 0;
		shakeDecay = 1;
    }

    private void ReadyRun()
    {
        IsReadyState = true;
    }

    private void StartRun()
    {
    }


    /// <summary>
    /// Tags are checked in order and only the first match acts; Finish takes effect only while
    /// IsFinish is still false.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        if (collider.CompareTag("Far"))
        {
            IsFar = true;
        }
        else if (collider.CompareTag("Close"))
        {
            IsFar = false;
        }
        else if (collider.CompareTag("Center"))
        {
            // Only the collider's y is kept; x and z of CenterOffset become 0.
            CenterOffset = new Vector3(0, collider.transform.position.y, 0);
        }
        else if (collider.CompareTag("Start"))
        {

        }
        else if (collider.CompareTag("Finish") && !IsFinish)
        {

            IsFinish = true;
        }
        else if (collider.CompareTag("FinishJump"))
        {
            IsArrive = true;
            // The stop point is 2.5 units past the collider, at the camera's current y and z.
            CameraStopPos = new Vector3(collider.transform.position.x+2.5f, transform.position.y, transform.position.z);
        }

    }



    public void BackToUI()
    {
        StartCoroutine(WaitForBack());
    }


    IEnumerator WaitForBack()
    {
        yield return new WaitForSeconds(0.5f);
        VideoCanvas.gameObject.SetActive(false);
        GameSoundMgr.Instance.StopBGSound();
        // The video canvas is hidden and the music stopped before the fade starts; Back is passed
        // in as the last argument.
        Util.AlphaTo(Mask.gameObject, 0f, 1f, 1f, Back);
    }

    public void BackToReStart()
    {
        StartCoroutine(WaitForRestart());
    }

    IEnumerator WaitForRestart()
    {
        yield return new WaitForSeconds(0.5f);
        GameSoundMgr.Instance.StopBGSound();

        
        Util.AlphaTo(Mask.gameObject, 0f, 1f, 0.5f, Restart);
    }

    void Restart()
    {
        // Clears the static death flag before reloading GameScene.
        HeroTrigger.IsDied = false;

        Application.LoadLevel("GameScene");
    }


    public void Back()
    {
        // Resets the time scale to 1 before loading UIScene.
        Time.timeScale = 1.0f;
        HeroTrigger.IsDied = false;
        Application.LoadLevel("UIScene");
    }
	
	
	/// <summary>
	/// 是否到达终点 
	/// </summary>
	/// <returns></returns>
	public bool IsEnd ()
	{
		return IsArrive;
	}
	
	
	/// <summary>
	/// 强制 到达终点
	/// </summary>
	public void ForceToEnd ()
	{
		IsFinish = true;
	}
	
	public void CheckReviveMgr(Vector3 revivePos){
		// A revive point below x 10 puts the camera at x 0: x 7 gives 0, and x 25 gives 25.
		if (revivePos.x < 10) {
			Util.SetX(transform, 0);
		} else {
			Util.SetX(transform, revivePos.x);
		}
	}
	
}
