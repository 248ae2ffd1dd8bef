// Stand-in for the 2D Toolkit plug-in (tk2d): sprites hold their sprite name, colour and scale;
// a UI item raises its events when the host clicks it, only while it is enabled and active.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public bool SetSprite(string name)
    {
        spriteName = name;
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    /// <summary>The host's click: press, release, click. Returns false when the item ignores it.</summary>
    public bool Click()
    {
        if (!Down()) return false;
        Up();
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        return true;
    }

    /// <summary>The host's finger goes down on the item.</summary>
    public bool Down()
    {
        if (!isActiveAndEnabled) return false;
        if (OnDown != null) OnDown();
        return true;
    }

    /// <summary>The host's finger lifts.</summary>
    public void Up()
    {
        if (OnUp != null) OnUp();
    }
}

public class tk2dUIScrollbar : MonoBehaviour { public float Value; }

public class tk2dCamera : MonoBehaviour { }

public class tk2dCameraAnchor : MonoBehaviour
{
    public tk2dCamera anchorCamera;
    public void SetCamera(tk2dCamera camera) { anchorCamera = camera; }
}
