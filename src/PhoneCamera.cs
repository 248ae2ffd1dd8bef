/*
 * Shows a live webcam feed in this Image and toggles it on or off on click, updating an indicator
 * sprite. Start opens the camera. On a first play, it is turned off again right away. OnDisable
 * stops the feed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PhoneCamera : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Static, so every instance shares the most recently created camera texture.
    /// </summary>
    private static WebCamTexture _webCam;
    public bool IsOpen;
    Image imager;
    public void FirstRun()
    {
        Debug.Log("PhoneCamera FirstRun");
        imager.color = Color.black;
        onoffImg.sprite = sps[1];
        IsOpen = false;
        _webCam.Stop();
    }
    void Start()
    {
        imager = GetComponent<Image>();
        play();
        // The preference defaults to 0 when it was never stored, so the feed starts off.
        if (PlayerPrefs.GetInt("isFirstPlay",0) == 0)
        {
            FirstRun();
        }
    }

    void play()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        // Uses the second device when more than one exists. Otherwise the empty name lets
        // WebCamTexture pick the default device.
        string deviceName= devices.Length > 1 ? devices[1].name : "";
        // Requests 640 by 480 at 12 frames per second.
        _webCam = new WebCamTexture(deviceName,640,480,12);
        imager.material.mainTexture = _webCam;
        _webCam.Play();
        IsOpen = true;
    }
    void OnDisable()
    {
        if (_webCam != null)
        {
            _webCam.Stop();
        }
    }

    public Image onoffImg;


    public Sprite[] sps;
    public void OnPointerClick(PointerEventData eventData)
    {
        Switch();
    }

    public void Switch()
    {
        // sps[0] is the "on" indicator and sps[1] the "off" one. The black tint covers the stopped
        // feed.
        if (IsOpen == true)
        {
            imager.color  = Color.black;
            _webCam.Stop();
            onoffImg.sprite = sps[1];
            IsOpen = false;
        }
        else
        {
            imager.color = Color.white;
            onoffImg.sprite = sps[0];
            _webCam.Play();
            IsOpen = true;
        }
    }
}
