/*
 * Holds one row of level progression values keyed by user level; the constructor copies its five
 * arguments into the properties in order.
 */
using UnityEngine;

public class LevelData
{
        public int user_level { get; set; }//用户等级(key)
        public int levelup_exp { get; set; }//升级经验
        public int max_slot { get; set; }//背包格子数
        public decimal levelup_coin { get; set; }//升级金币
        public int levelup_diamond { get; set; }//升级钻石
        public LevelData(int userlevel, int levelexp, int maxslot, decimal levelcoin, int leveldiamond)
        {
            user_level = userlevel;
            levelup_exp = levelexp;
            max_slot = maxslot;
            levelup_coin = levelcoin;
            levelup_diamond = leveldiamond;
        }
}
