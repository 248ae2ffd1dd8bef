/*
 * A monster that flickers between two sprite frames and moves at a fixed base X speed of 0.7. When
 * the game fires its Revive event, it is sent back to its starting point if it is far from the
 * hero. Awake resets the sprite before Start runs the base setup.
 */
using UnityEngine;
using System.Collections;

public class Monster_1 : MonsterMoveBase
{
    private tk2dSprite monsterSprite;

    private Vector3 InitPos;

    private string monsterStr_0 = "monster_0";

    private string monsterStr_1 = "monster_1";
    private void Awake()
    {
        InitSprite();
    }

    void InitSprite()
    {
        monsterSprite = transform.FindChild("Sprite").GetComponent<tk2dSprite>();

        // Resets the sprite child's scale and offset so that every instance starts from the same
        // look.
        monsterSprite.scale = new Vector3(1, 1, 1);
        monsterSprite.transform.localPosition = Vector3.zero;
        
    }

    protected new void Start()
    {
        // Both are set before base.Start, so the base sign adjustment for the direction applies to
        // 0.7. The base initPos also matches InitPos.
        InitPos = this.transform.position;
        moveSpeed = 0.7f;
        base.Start();
        StartCoroutine("ShowAni");
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled monster is not reset and handlers do
        // not pile up.
        GameEvent.Instance.Revive += Revive;
    }

    void OnDisable()
    {
        GameEvent.Instance.Revive -= Revive;
    }

    protected virtual void Revive()
    {
        // Only monsters more than 2 units from the hero in X are reset. With the hero at x 5, a
        // monster at x 8 resets, but one at x 6.5 stays.
        if (Mathf.Abs(transform.position.x - hero.position.x) > 2f)
        {
            transform.position = InitPos;
            if (GetComponent<Rigidbody>())
            {
                // Clears leftover velocity so a falling body does not keep its speed after being
                // moved back.
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }
    }

    IEnumerator ShowAni()
    {
        while (true)
        {
            // The random delay of up to 0.2 seconds offsets monsters from each other. Each cycle
            // then shows four frames at 0.08 seconds, about 0.32 seconds.
            yield return new WaitForSeconds(Random.Range(0f,0.2f));
            monsterSprite.SetSprite(monsterStr_0);
            yield return new WaitForSeconds(0.08f);
            monsterSprite.SetSprite(monsterStr_1);
            yield return new WaitForSeconds(0.08f);
            monsterSprite.SetSprite(monsterStr_0);
            yield return new WaitForSeconds(0.08f);
            monsterSprite.SetSprite(monsterStr_1);
            yield return new WaitForSeconds(0.08f);
        }
    }
}
