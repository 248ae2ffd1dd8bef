/*
 * Holds small transform helpers and a fade. AlphaTo sets the start alpha at once, then a linear
 * DOTween tween calls SetAlpha with each new value until it reaches "to". SetAlpha walks every
 * component under the object, inactive ones included, and rewrites the alpha of tk2d sprites, text
 * meshes, UI images and UI texts while keeping their RGB.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Util
{
    public static readonly Vector3 Vector3Zero = Vector3.zero;
    public static readonly Vector3 Vector3Forward = Vector3.forward;
    public static readonly Vector3 Vector3Right = Vector3.right;
    public static readonly Vector3 Vector3Up = Vector3.up;
    public static readonly Vector3 Vector3Left = Vector3.left;

    public static void SetX(Transform trans, float x)
    {
        Vector3 pos = trans.position;
        // Vector3 is a struct, so the changed copy must be written back to the transform.
        pos.x = x;
        trans.position = pos;
    }

    public static void SetLocalX(Transform trans, float x)
    {
        Vector3 pos = trans.localPosition;
        pos.x = x;
        trans.localPosition = pos;
    }

    /// <summary>
    /// Fades the alpha of what the object and its children show from "from" to "to" over "time"
    /// seconds of game time, then calls callback.
    /// </summary>
    public static void AlphaTo(GameObject go, float from, float to, float time, TweenCallback callback = null)
    {
        SetAlpha(go, from);
        DOTween.To(() => from, a => SetAlpha(go, a), to, time).SetEase(Ease.Linear).OnComplete(callback);
    }

    static void SetAlpha(GameObject go, float alpha)
    {
        // Passing true includes inactive children, so hidden parts fade too and match the rest
        // when shown.
        foreach (Component c in go.GetComponentsInChildren<Component>(true))
        {
            if (c is tk2dBaseSprite) ((tk2dBaseSprite)c).color = WithAlpha(((tk2dBaseSprite)c).color, alpha);
            else if (c is TextMesh) ((TextMesh)c).color = WithAlpha(((TextMesh)c).color, alpha);
            else if (c is Image) ((Image)c).color = WithAlpha(((Image)c).color, alpha);
            else if (c is Text) ((Text)c).color = WithAlpha(((Text)c).color, alpha);
        }
    }

    static Color WithAlpha(Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
