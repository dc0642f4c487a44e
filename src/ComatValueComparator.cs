/*
 * Orders Soldier objects by getComatValueMax1(limit, true), highest first, and places nulls after
 * all non-null soldiers; setLimit supplies the limit used by every later compare.
 */
using System;

/**
 * 说明：单挑战斗力比较
 */
public class ComatValueComparator : Comparator {
    private int limit;
    public ComatValueComparator() {

    }
    /**
     * 设置返回兵数的限制
     * @param limit
     */
    public void setLimit(int limit) {
        this.limit = limit;
    }

    public int compare(System.Object obj1, System.Object obj2) {
        Soldier soldier1 = (Soldier)obj1;
        Soldier soldier2 = (Soldier)obj2;

        if (soldier1 != null && soldier2 == null) {
            return -1;
        }
        if (soldier1 == null && soldier2 != null) {
            return 1;
        }
        if (soldier1 == null && soldier2 == null) {
            return 0;
        }
        double value1 = soldier1.getComatValueMax1(limit, true);
        double value2 = soldier2.getComatValueMax1(limit, true);

        // A larger first value returns -1, so 80 against 50 sorts the first soldier ahead.
        if (value1 > value2) {
            return -1;
        } else if (value1 < value2) {
            return 1;
        } else {
            return 0;
        }
    }
}
