/*
 * Singleton, created lazily on the first read of instance and returned on every later read.
 */
using UnityEngine;

public class BattleManager {
	
	private static BattleManager _instance;
	private BattleManager () {}
	
	public static BattleManager instance {
		get {
			if(_instance == null) {
				_instance = new BattleManager ();
			}
			return _instance;
		}
	}
}
