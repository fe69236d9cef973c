/*
 * Builds one ability component on a carrier object for a given ability name and wires it to the
 * scene object it acts on. The Targets lookup turns a role such as enemy goal or own player into a
 * concrete object for the caster's side. The new component is returned for the caller to store and
 * later trigger through Use.
 */
using UnityEngine;

public static class AbilityService
{
   /// <summary>
   /// Declared as an extension on GameObject, so it can be called as carrier.AddAbility(...). Each
   /// call adds a fresh component, so picking the same ability twice gives two independent
   /// components on the same carrier.
   /// </summary>
   public static IAbility AddAbility(this GameObject gameObject,AbilityName ability,PlayerSide side,Targets targets){
        IAbility newAbility;
        switch (ability){
            case AbilityName.BIG_GOAL:
                newAbility = gameObject.AddComponent<BigGoal>();
                newAbility.SetTarget(targets.GetSideableTarget(AbilityTarget.GOAL_ENEMY,side));
                break;
            case AbilityName.SMALL_GOAL:
                newAbility = gameObject.AddComponent<SmallGoal>();
                // Targets the caster's own goal, while BIG_GOAL above targets the opponent's goal.
                newAbility.SetTarget(targets.GetSideableTarget(AbilityTarget.GOAL_PLAYER,side));
                break;
            case AbilityName.BIG_PLAYER:
                newAbility = gameObject.AddComponent<BigPlayer>();
                newAbility.SetTarget(targets.GetSideableTarget(AbilityTarget.PLAYER,side));
                break;
            case AbilityName.SMALL_PLAYER:
                newAbility = gameObject.AddComponent<SmallPlayer>();
                newAbility.SetTarget(targets.GetSideableTarget(AbilityTarget.ENEMY,side));
                break;
            case AbilityName.FREEZE_BALL:
                newAbility = gameObject.AddComponent<FreezeBall>();
                newAbility.SetTarget(targets.GetBall());
                break;
            case AbilityName.FREEZE_CHARACTER:
                newAbility = gameObject.AddComponent<FreezePlayer>();
                newAbility.SetTarget(targets.GetSideableTarget(AbilityTarget.ENEMY,side));
                break;
            case AbilityName.EXTRA_TIME:
                newAbility = gameObject.AddComponent<ExtraTime>();
                newAbility.SetTarget(targets.GetTimer());
                break;
            case AbilityName.FREEZE_GOAL:
                    newAbility = gameObject.AddComponent<FreezeGoal>();
                    newAbility.SetTarget(targets.GetSideableTarget(AbilityTarget.GOAL_PLAYER,side));
                break;
            case AbilityName.FIREBALL:
                    newAbility = gameObject.AddComponent<FireBall>();
                    newAbility.SetTarget(targets.GetBall());
                    break;
            case AbilityName.DOUBLE_GOAL:
                    // Double goal needs two targets: the ball for the shine effect and the
                    // scoreboard whose goal increment it changes, so the cast to DoubleGoal
                    // reaches its extra setter.
                    newAbility = gameObject.AddComponent<DoubleGoal>();
                    newAbility.SetTarget(targets.GetBall());
                    ((DoubleGoal)newAbility).SetSecondaryTarget(targets.GetScoreBoard());
                break;
            // An unmatched name logs an error and the caller receives null instead of a component.
            default: Debug.LogError("Invlaid ability: "+ability);return null;
        }
        return newAbility;
   }
}
