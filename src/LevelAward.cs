///<summary>
/// 每级增加的物品
///</summary>

public class LevelAward : Award
{
		/// <summary>
		/// Per-level arrays and level are public fields, so they are filled from outside before
		/// init runs.
		/// </summary>
		public LevelAward ()
		{
		
		}
	
		/// <summary>
		/// Runs Award.init first, then picks from each per-level array the entry at index level
		/// into a scratch award, and merges it with addAward. For example, exp {0,10,20} with level
		/// 2 adds 20. An array that is too short or null leaves its amount unchanged.
		/// </summary>
		public void init (Player player)
		{
				//为什么要调用这个函数，防止随机类型数据不正确
				base.init (player);
		
				// Level 0 means unset, so the player's current level is used; a preset nonzero
				// level is kept.
				if (this.level == 0) {
						this.level = player.getLevel ();
				}
		
				Award award = newVariableAward ();
				if (money != null && money.Length > level) {
						award.setMoney (money [level]);
				}
				if (iron != null && iron.Length > level) {
						award.setIron (iron [level]);
				}
				if (wood != null && wood.Length > level) {
						award.setWood (wood [level]);
				}
				if (leather != null && leather.Length > level) {
						award.setLeather (leather [level]);
				}
				if (food != null && food.Length > level) {
						award.setFood (food [level]);
				}
				if (ginger != null && ginger.Length > level) {
						award.setGinger (ginger [level]);
				}
				if (exp != null && exp.Length > level) {
						award.setExp (exp [level]);
				}
				if (renownExp != null && renownExp.Length > level) {
						award.setRenownExp (renownExp [level]);
				}
				if (gold != null && gold.Length > level) {
						award.setGold (gold [level]);
				}
		
				this.addAward (award);
		}
	
	
		/*
		 * 银币
		 */
		public int[] money;
	
		/*
		 * 铁
		 */
		public int[] iron;
	
		/*
		 * 木头
		 */
		public int[] wood;
	
		/*
		 * 革
		 */
		public int[] leather;
	
		/*
		 * 食物
		 */
		public int[] food;
	
		/*
		 * 活力
		 */
		public int[] ginger;
	
		/*
		 * exp
		 */
		public int[] exp;
	
		/*
		 * 声望exp
		 */
		public int[] renownExp;
	
		/*
		 * gold
		 */
		public int[] gold;
	
		/*
		 * 英雄等级
		 */
		public int level;
}
