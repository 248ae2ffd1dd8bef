/*
 * Throws a copy of Weapon, repeatedly and forever, from this object's local position toward local
 * X EndX. Each copy spins while it flies and is destroyed on arrival. Copies are parented beside
 * the thrower so both share one local space.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HiddenWeapon : MonoBehaviour
{
    [Header("投掷的武器")]
    public GameObject Weapon;
    [Header("武器投掷到的终点")]
    public float EndX;
    [Header("每次投掷的时间间隔")]
    public float Interval;
    [Header("武器的投掷速度")]
    public float Speed;

    void Awake()
    {
        StartCoroutine(Throw());
    }


    IEnumerator Throw()
    {
        while (true)
        {
            // The wait comes first, so the first throw happens one Interval after Awake.
            yield return new WaitForSeconds(Interval);
            var weapon = Instantiate(Weapon) as GameObject;
            weapon.transform.SetParent(transform.parent);
            weapon.transform.localPosition = transform.localPosition;

            // Relative rotation of 360 degrees per second around Z, with looping set to infinite.
            Tween rt = weapon.transform.DORotate(new Vector3(0f, 0f, 360f), 1f,RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            rt.SetLoops(-1);
            rt.Play();

            // Duration is the X distance from the thrower (also the spawn point) over Speed. For
            // example, x 0 to EndX -10 at Speed 5 takes 2 seconds.
            Tween t = weapon.transform.DOLocalMoveX(EndX,Mathf.Abs((EndX - transform.localPosition.x) / Speed)).SetEase(Ease.Linear);
            t.Play();
            t.OnComplete(delegate
            {
                // Removes each copy once it reaches EndX.
                Destroy(weapon.gameObject);
            });
           
        }
    }

}
