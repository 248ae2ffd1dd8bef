/*
 * Uses MonsterMoveBase movement as it is, adding nothing.
 */
using UnityEngine;

public class Monster_0 : MonsterMoveBase
{
}
