/// <summary>
/// 拥有士兵任务
/// </summary>

public class OwnSoldierTask : Task
{
    private int maxNum = 0;
    private int soldierSid = 0;

    public override bool isFinish(Player player)
    {
        // The check runs only until the flag is set; after that it is never recounted.
        if (!getIsFinish())
        {
            // Adds up soldiers of soldierSid from the manor, the defend army and every army in the
            // queue. For example, 3 in the manor, 2 defending and 4 in the queue make 9, which
            // finishes a maxNum of 8.
            int nums = player.getManorBases().getSoldierCount(soldierSid);
            Army defendarmy = player.getManorBases().getDefendArmy();
            int[] soldierssid = null;
            int[] soldiersnum = null;
            // A defend army that reports isNull adds nothing.
            if (!defendarmy.isNull())
            {
                soldierssid = defendarmy.getSoldierSids();
                soldiersnum = defendarmy.getSoldierNums();
                for (int i = 0; i < soldierssid.Length; i++)
                {
                    if (soldierssid[i] == soldierSid)
                    {
                        nums += soldiersnum[i];
                    }
                }
            }
            ArmyQueue armtyque = ArmyTaskManager.instance.getArmyQueue();
            Army[] armies = armtyque.getArmies();
            // A null or empty queue adds nothing, and null slots inside it are skipped.
            if (armies != null && armies.Length > 0)
            {
                for (int i = 0; i < armies.Length; i++)
                {
                    if (armies[i] != null)
                    {
                        soldierssid = armies[i].getSoldierSids();
                        soldiersnum = armies[i].getSoldierNums();
                        for (int j = 0; j < soldierssid.Length; j++)
                        {
                            if (soldierssid[j] == soldierSid)
                            {
                                nums += soldiersnum[j];
                            }
                        }
                    }
                }

            }
            if (nums >= maxNum) setIsFinish(true);

        }
        return getIsFinish();
    }
}
