/*
 * Contract for an actor: read-only attribute, level, hp, exp and energy values, special attack
 * values and a data item, plus OnHit, which takes the attacker and an attack amount, and
 * AddAttribute, which takes an AttributeType and a float.
 */
using UnityEngine;
using UnityEngine.AI;

public interface IActor
{
    int MaxHp { get; }
    int MaxEnergy { get; }
    int Attack { get; }
    int AttackCost { get; }
    float AttackSpeed { get; }
    float WalkSpeed { get; }
    float RunSpeed { get; }
    int RunCost { get; }
    int Level { get; }
    int CurHp { get; }
    bool IsDie { get; }
    int CurExp { get; }
    int CurEnergy { get; }
    float SpecialAttackRange { get; }
    int SpecialAttackCost { get; }
    float SpecialAttackSpeed { get; }
    float SpecialAttackCD { get; }
    int SpecialAttack { get; }
    ActorDataItem DataTemp { get; }
    void OnHit(Actor attacker, int attack);
    void AddAttribute(AttributeType type, float value);
}
