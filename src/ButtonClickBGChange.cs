/*
 * Darkens a button's background while it is pressed and restores it on release. Awake finds which
 * color-bearing component btnBG carries. OnEnable and OnDisable attach and detach press handlers
 * on the sibling tk2dUIItem. Each handler shifts that component's color by the same fixed step,
 * down on press and back up on release.
 */
using UnityEngine;

public class ButtonClickBGChange : MonoBehaviour
{
    public GameObject btnBG;


    private BGType bgType;
    private Color changeColor;
    private tk2dUIItem btn;

    private enum BGType
    {
        sprite,
        slicedSprite,
        textMesh,
    }
    void Awake()
    {
        // Alpha is zero, so only RGB changes, by 0.05 per press. White 1,1,1 becomes
        // 0.95,0.95,0.95 while held, then returns to 1 on release.
        changeColor = new Color(0.05f, 0.05f, 0.05f,0f);

        btn = GetComponent<tk2dUIItem>();
        // Checked in this order, so an object with both a tk2dSprite and a TextMesh is treated as
        // a sprite. With none of the three it also falls back to sprite.
        if (btnBG.GetComponent<tk2dSprite>())
        {
            bgType = BGType.sprite;
        }
        else if (btnBG.GetComponent<tk2dSlicedSprite>())
        {
            bgType = BGType.slicedSprite;
        }
        else if (btnBG.GetComponent<TextMesh>())
        {
            bgType = BGType.textMesh;
        }
        else
        {
            bgType = BGType.sprite;
        }
    }


    /// <summary>
    /// Paired with the removal in OnDisable so that re-enabling the button does not stack duplicate
    /// handlers.
    /// </summary>
    void OnEnable()
    {
        btn.OnDown += BtnClickDown;
        btn.OnUp += BtnClickUp;
    }

    void OnDisable()
    {
        btn.OnDown -= BtnClickDown;
        btn.OnUp -= BtnClickUp;
    }


    void BtnClickDown()
    {
        if (bgType == BGType.sprite)
        {
            btnBG.GetComponent<tk2dSprite>().color -= changeColor;
        }
        else if (bgType == BGType.slicedSprite)
        {
            btnBG.GetComponent<tk2dSlicedSprite>().color -= changeColor;
        }
        else if (bgType == BGType.textMesh)
        {
            btnBG.GetComponent<TextMesh>().color -= changeColor;
        }
    }


    void BtnClickUp()
    {
        if (bgType == BGType.sprite)
        {
            btnBG.GetComponent<tk2dSprite>().color += changeColor;
        }
        else if (bgType == BGType.slicedSprite)
        {
            btnBG.GetComponent<tk2dSlicedSprite>().color += changeColor;
        }
        else if (bgType == BGType.textMesh)
        {
            btnBG.GetComponent<TextMesh>().color += changeColor;
        }
    }


}
