using UnityEngine;

public class AnchorController : MonoBehaviour
{
    void Awake()
    {
        tk2dCamera SMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>();
        GetComponent<tk2dCameraAnchor>().SetCamera(SMainCamera);
    }

}
