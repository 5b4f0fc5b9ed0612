/*
 * Builds a snapshot of movement, sight and attack settings for an enemy's AI from its controller
 * and its Enemy data. The constructor copies every value once. Afterwards only UpdateStats
 * refreshes anything, and it touches just the speed factor and the attack cooldown, so later
 * changes to the controller or the weapon are not picked up.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;

namespace Zenvodor.XQuestARPG1.Domain.Chars
{
public class AIStats
{
    public float ColliderRadius;
    public float MovementSpeed;
    public float AngularSpeed;
    public float WanderDistance;
    public float WanderSpeed;
    public float FallbackSpeed;
    public float FleeSpeed;
    public float SpeedFactor;
    // Sight
    public float ViewFOV;
    public float ViewDistance;
    public float WakeDistance;
    public Vector3 ViewPivotOffset;
    // Attack
    public Vector3 AttackPivotOffset;
    public bool IsAttackRanged;
    public float RangedAttackDistance;
    public float RangedAttackAngle;
    public float MeleeAttackDistance;
    public float CooldownTime;
    public LayerMask AttackTargetMask;
    public LayerMask AttackIgnoreMask;
    
    public AIStats(EnemyController controller, Enemy enemy)
    {
        ColliderRadius = controller.ColliderRadius;
        MovementSpeed = enemy.MoveSpeed;
        AngularSpeed = 180;
        WanderDistance = 10;
        // The wander, fallback and flee speeds are fixed fractions of MovementSpeed taken at
        // construction, not of SpeedFactor: a MoveSpeed of 5 gives 1.5, 2 and 3.5.
        WanderSpeed = MovementSpeed * 0.3f;
        FallbackSpeed = MovementSpeed * 0.4f;
        FleeSpeed = MovementSpeed * 0.7f;
        SpeedFactor = enemy.GetMoveSpeedFactor();
        CooldownTime = enemy.GetAttackCooldown();
        
        // Sight
        ViewFOV = controller.SightAngle;
        ViewDistance = controller.SightDistance;
        WakeDistance = controller.WakeDistance;
        ViewPivotOffset = XQConsts.CharParams.SightOffset;
        
        // Attack
        AttackPivotOffset = ViewPivotOffset;
        IsAttackRanged = enemy.Weapon.IsRanged;
        MeleeAttackDistance = controller.GetMeleeAttackDistance();
        RangedAttackDistance = enemy.Weapon.RangedStats.RangeSize;
        RangedAttackAngle = 90;
        // A static tower can fire in every direction, so its ranged arc widens from 90 to a full
        // 360 degrees.
        if (controller.IsStaticTower)
        {
            RangedAttackAngle = 360;
        }
        AttackTargetMask = controller.AttackTargetMask;
        AttackIgnoreMask = controller.AttackMeleeIgnoreMask;
    }
    
    public void UpdateStats(Enemy enemy)
    {
        SpeedFactor = enemy.GetMoveSpeedFactor();
        CooldownTime = enemy.GetAttackCooldown();
    }
}
}
