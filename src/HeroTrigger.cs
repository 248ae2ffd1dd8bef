/*
 * A child trigger volume of the hero that passes monster contact on to the parent HeroCtrl's
 * death, and, for the head type, reacts to floor contact while the voice is above the move
 * threshold.
 */
using UnityEngine;

public class HeroTrigger : MonoBehaviour
{

    /// <summary>
    /// Shared by every trigger and by HeroCtrl, so a death is handled once until Revive clears it.
    /// </summary>
    public static bool IsDied = false;

    public HeroTriggerType triggerType;

    private HeroCtrl hero;

    void Start()
    {
        hero = transform.parent.GetComponent<HeroCtrl>();
    }

    void OnTriggerStay(Collider other)
    {
        if (triggerType == HeroTriggerType.head)
        {
            if (other.gameObject.CompareTag("floor") && hero.volume > hero.GetMoveMinStep())
            {
                hero.TouchFloor();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("monster"))
        {
            if (IsDied) { return; }
            IsDied = true;
            Debug.Log("died");
            transform.parent.GetComponent<HeroCtrl>().HeroDieEvent();
        }
    }
}
