/*
 * A plain record of one mission's target, current progress, reward and type. It also builds a
 * localisation key from the numeric mission type, so type 2 gives "Mission_2".
 */
using UnityEngine;
public class Mission
{

    private string translation_key;
    public int target;
    public int progress;
    public RewardType rewardType;
    public MissionType missionType;
    public int rewardAmount;

    public int missionID;
    

    public Mission(int missionID, MissionType missionType, int target, int progress, RewardType rewardType, int rewardAmount)
    {
        this.target = target;
        this.rewardType = rewardType;
        this.rewardAmount = rewardAmount;
        this.missionType = missionType;
        this.missionID = missionID;
        translation_key = "Mission_" + (int)missionType;
        this.progress = progress;
    }
}
