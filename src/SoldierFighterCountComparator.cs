/*
 * Orders soldiers by combat value, highest first, with null entries placed after all non-null
 * ones.
 */
using System;

public class SoldierFighterCountComparator : Comparator{
    public SoldierFighterCountComparator(){
        
    }

    public int compare(Object obj1,Object obj2){
        Soldier soliderOne = (Soldier)obj1;
        Soldier soliderTwo = (Soldier)obj2;
        if(soliderOne != null && soliderTwo == null){
            return -1;
        }else if(soliderOne == null && soliderTwo != null){
            return 1;
        }else if(soliderOne == null && soliderTwo == null){
            return 0;
        }else{
            // For example, values 300 and 200 give -1, so the 300 soldier sorts ahead; equal
            // values give 0.
            int one = soliderOne.getComatValue();
            int two = soliderTwo.getComatValue();
            if(one > two){
                return -1;
            }else if(one < two){
                return 1;
            }else{
                return 0;
            }
        }        
    }
}
