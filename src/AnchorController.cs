/*
 * Binds the sibling tk2dCameraAnchor to the tk2dCamera found on the MainCamera-tagged object
 * during Awake.
 */
using UnityEngine;

public class AnchorController : MonoBehaviour
{
    void Awake()
    {
        tk2dCamera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>();
        GetComponent<tk2dCameraAnchor>().SetCamera(mainCamera);
    }

}
