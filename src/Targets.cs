/*
 * Maps ability target roles to scene objects held in a fixed-order array: ball at 0, home and away
 * goals at 1 and 2, home and away players at 3 and 4, timer at 5 and scoreboard at 6. The array is
 * held by reference, so its order must match these indices.
 */
using UnityEngine;

public class Targets
{
    private GameObject[] targets;
    public Targets(GameObject[] gameObjects)
    {
        targets = gameObjects;
    }

    //returns gameObject for reference based on target and playerSide
    //ex. home asks for GetSideableTarget(Enemy) aka. Away player
    public GameObject GetSideableTarget(AbilityTarget abilityTarget, PlayerSide side){
        // Enemy and goal-enemy roles flip the side: AWAY asking for GOAL_ENEMY gets GetGoal(HOME),
        // which is index 1.
        if (abilityTarget == AbilityTarget.ENEMY)
        {
            if(side == PlayerSide.HOME) return GetPlayer(PlayerSide.AWAY);
            else if(side == PlayerSide.AWAY) return GetPlayer(PlayerSide.HOME);
        }else if(abilityTarget == AbilityTarget.PLAYER)
        {
            if(side == PlayerSide.AWAY) return GetPlayer(PlayerSide.AWAY);
            else if(side == PlayerSide.HOME) return GetPlayer(PlayerSide.HOME);
        }else if(abilityTarget == AbilityTarget.GOAL_PLAYER){
            if(side == PlayerSide.HOME) return GetGoal(PlayerSide.HOME);
            else return GetGoal(PlayerSide.AWAY);    
        }else if(abilityTarget == AbilityTarget.GOAL_ENEMY)
        {
            if(side == PlayerSide.HOME) return GetGoal(PlayerSide.AWAY);
            else return GetGoal(PlayerSide.HOME);    
        }else
        {
            UnityEngine.Debug.LogError("GetSideableTarget not detected");
        }
        // Reached only for an unmatched role or side, and then indexes the array by the enum's own
        // value.
        return targets[(int)abilityTarget];
    }

    private GameObject GetPlayer(PlayerSide side){
        return targets[side == PlayerSide.HOME ? 3 : 4];
    }
    private GameObject GetGoal(PlayerSide side){
        return targets[side == PlayerSide.HOME ? 1 : 2];
    }
    public GameObject GetBall(){
        return targets[0];
    }
    public GameObject GetTimer(){
        return targets[5];
    }
    public GameObject GetScoreBoard(){
        return targets[6];
    }

}
