/// <summary>
/// Orders buildings: those whose type is one of five listed building types come before the rest,
/// then ties are broken by upgrade status, affordability of the next upgrade, level and sid, each
/// key consulted only when the previous one reports SAME. Upgrade status and affordability read the
/// global Player.self manor state, so the order depends on that state at sort time.
/// </summary>
public class BuildComparator : Comparator {

    /// <summary>
    /// 按照： 1是否升级，2是否可以马上升级，3等级，这样的关键字排序。
    /// </summary>
    /// <param name="o1"></param>
    /// <param name="o2"></param>
    /// <returns></returns>
    public int compare(object o1, object o2) {
        Build build1 = (Build)o1;
        Build build2 = (Build)o2;
        // Buildings in this group come first; two buildings of the group are ordered by the keys below.
        if (isTopType(build1) && !isTopType(build2)) {
            return -1;
        }
        if (isTopType(build2) && !isTopType(build1)) {
            return 1;
        }
        // Across these keys build1 gets FORMER when it is the one not upgrading, the one lacking
        // resources, the higher level or the higher sid; when both are upgrading, the later end
        // time gets FORMER.
        int compNum = compareByIsUping(build1, build2);
        if (compNum != CompareNames.SAME) {
            return compNum;
        }

        compNum = compareByIsCanUp(build1, build2);
        if (compNum != CompareNames.SAME) {
            return compNum;
        }

        compNum = compareByLevel(build1, build2);
        if (compNum != CompareNames.SAME) {
            return compNum;
        }

        compNum = compareBySid(build1, build2);
        return compNum;
    }

    private bool isTopType(Build build) {
        // Compares getType, not the sid, against the building constants.
        return build.getType() == Build.ALTAR || build.getType() == Build.UNION || build.getType() == Build.TAVERN || build.getType() == Build.POWCAMP || build.getType() == Build.MAGICTOWER;
    }

    private int compareBySid(Build build1, Build build2) {
        if (build1.getSid() == build2.getSid()) {
            return CompareNames.SAME;
        }
        if (build1.getSid() > build2.getSid()) {
            return CompareNames.FORMER;
        }
        return CompareNames.LATTER;
    }

    private BuildLevelUpTask buildIsLevelUping(BuildLevelUpTask[] blut, Build build) {
        // Matches a queued upgrade on both sid and index, which tells apart buildings sharing a
        // sid; null when none matches.
        foreach (BuildLevelUpTask t in blut) {
            Build b = t.getBuild(Player.self.getManorBases());
            if (b.getSid() == build.getSid() && b.getIndex() == build.getIndex()) {
                return t;
            }
        }
        return null;
    }

    private int compareByLevel(Build build1, Build build2) {
        if (build1.getLevel() > build2.getLevel()) {
            return CompareNames.FORMER;
        }
        if (build1.getLevel() == build2.getLevel()) {
            return CompareNames.SAME;
        }
        return CompareNames.LATTER;
    }

    private int compareByIsUping(Build build1, Build build2) {
        Player player = Player.self;
        BuildQueue queue = player.getManorBases().getBuildQueue();
        BuildLevelUpTask[] blut = queue.getLevelUpBuild();
        BuildLevelUpTask blut1 = buildIsLevelUping(blut, build1);
        BuildLevelUpTask blut2 = buildIsLevelUping(blut, build2);

        if (blut1 == null && blut2 == null) {
            return CompareNames.SAME;
        }
        if (blut1 == null && blut2 != null) {
            return CompareNames.FORMER;
        }
        if (blut1 != null && blut2 == null) {
            return CompareNames.LATTER;
        }
        // Equal end times give LATTER, not SAME.
        if (blut1.getEndTime() > blut2.getEndTime()) {
            return CompareNames.FORMER;
        }
        return CompareNames.LATTER;
    }

    private int compareByIsCanUp(Build build1, Build build2) {
        ManorBases manorBases = Player.self.getManorBases();
        int ret1 = isHaveEnoughResoure(manorBases, build1);
        int ret2 = isHaveEnoughResoure(manorBases, build2);
        if (ret1 == ret2) {
            return CompareNames.SAME;
        }
        // isHaveEnoughResoure returns 0 when affordable, so an affordable build1 against an
        // unaffordable build2 yields LATTER.
        if (ret1 == 0) {
            return CompareNames.LATTER;
        }
        return CompareNames.FORMER;
    }

    private int isHaveEnoughResoure(ManorBases manorBases, Build build) {
        // Reads the cost row for the current level and checks columns 1 to 5 as money, iron, wood,
        // leather and food; a building with no cost table counts as affordable (0).
        int[][] resource = build.getUpLevelConsumes();
        if (resource != null) {
            if (!manorBases.checkDecrMoney(resource[build.getLevel()][1]) || !manorBases.checkDecrIron(resource[build.getLevel()][2]) || !manorBases.checkDecrWood(resource[build.getLevel()][3])
                || !manorBases.checkDecrLeather(resource[build.getLevel()][4]) || !manorBases.checkDecrFood(resource[build.getLevel()][5])) {

                return 1;
            }
        }
        return 0;
    }

}
