/*
 * Three actor kinds: Player 0, Enemy 1 and Character 2.
 */
using UnityEngine;

public enum ActorType
{
    Player,
    Enemy,
    Character,
}
