/*
 * Each time the hero comes into range, the monster turns into a solid body that falls under
 * gravity. Scene-wide Physics.gravity is set to -2 on Y, which affects every rigidbody.
 */
using UnityEngine;

public class Monster_1_1 : Monster_1 {

    protected override void StartMove()
    {
        base.StartMove();
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<BoxCollider>().isTrigger = false;
        Physics.gravity = new Vector3(0f, -2f, 0f);
    }
}
