/*
 * Builds battle-scene visuals for four unit styles (Soldier, Magician, Archer, Guardian) by
 * instantiating prefabs from Resources. CreateRole returns a unit model, SwardAttaceEffect spawns
 * hit effects at target points with a sound, and InstantiateBullet spawns and launches a
 * projectile. Each method picks a prefab path from the style string and, where it varies, from
 * quality 1 to 6, which selects the letter folder A to F. The manager keeps no state beyond its
 * lazily created singleton instance.
 */
using UnityEngine;

/// <summary>
///战斗场景士兵显示管理 
/// </summary>
public class BattleSoldierManager {
	private static BattleSoldierManager instance;
	public static BattleSoldierManager Instance{
		get{
			if(instance==null)
			{
				instance =  new BattleSoldierManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// An unrecognised style returns null. For a known style, quality must be 1 to 6, because any
	/// other value leaves obj null and the scale check after the switch reads obj.transform. For
	/// example, style "Archer" with quality 3 loads the Elf_C prefab.
	/// </summary>
	public GameObject CreateRole(string style ,int quality){
		GameObject obj=null;
		if(style=="Soldier"){
			switch (quality){
			case 1:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Sward_A/8s"))as GameObject;
				break;
			case 2:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Sward_B/8s"))as GameObject;
				break;
			case 3:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Sward_C/8s"))as GameObject;
				break;
			case 4:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Sward_D/8s"))as GameObject;
				break;
			case 5:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Sward_E/8s"))as GameObject;
				break;
			case 6:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Sward_F/8s"))as GameObject;
				break;
			}
			// Only a prefab left at unit scale is shrunk to 0.85 on x and y, with z kept at 1, and
			// prefabs saved at any other scale keep it. Magician and Archer follow the same rule.
			if(obj.transform.localScale==Vector3.one){
				obj.transform.localScale=new Vector3(0.85f, 0.85f,1f);
			}
			
		}else if(style=="Magician"){
			switch (quality){
			case 1:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_A/6m"))as GameObject;
				break;
			case 2:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_B/6m"))as GameObject;
				break; 
			case 3:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_C/6m"))as GameObject;
				break;
			case 4:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_D/6m"))as GameObject;
				break;
			case 5:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_E/6m"))as GameObject;
				break;
			case 6:
				obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_F/6m"))as GameObject;
				break;
			}
			if(obj.transform.localScale==Vector3.one){
				obj.transform.localScale=new Vector3(0.85f, 0.85f,1f);
			}
		}else if(style=="Archer"){
			
						switch (quality){
						case 1:
							obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_A/1e"))as GameObject;
							break;
						case 2:
							obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_B/1e"))as GameObject;
							break;
						case 3:
							obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_C/1e"))as GameObject;
							break;
						case 4:
							obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_D/1e"))as GameObject;
							break;
						case 5:
							obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_E/1e"))as GameObject;
							break;
						case 6:
							obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_F/1e"))as GameObject;
							break;
						}
			if(obj.transform.localScale==Vector3.one){
				obj.transform.localScale=new Vector3(0.85f, 0.85f,1f);
			}
		}else if(style=="Guardian"){
					// Guardian differs: qualities 5 and 6 are forced to 0.7 on x and y inside the
					// switch, so the unit-scale check below no longer matches them. Qualities 1 to
					// 4 left at unit scale get a uniform 0.99.
					switch(quality){
					case 1:
						obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Guard_A/5g"))as GameObject; ;
						break;
					case 2:
						obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Guard_B/5g"))as GameObject;
						break;
					case 3:
						obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Guard_C/5g"))as GameObject;
						break;
					case 4:
						obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Guard_D/5g"))as GameObject;
						break;
					case 5:
						obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Guard_E/5g"))as GameObject;
						obj.transform.localScale=new Vector3(0.7f, 0.7f,1f);
						break;
					case 6:
						obj=Object.Instantiate(Resources.Load("PVZ/orgabisms/Guard_F/5g"))as GameObject;
						obj.transform.localScale=new Vector3(0.7f, 0.7f,1f);
						break;
					}
			if(obj.transform.localScale==Vector3.one){
				obj.transform.localScale=new Vector3(0.99f,0.99f,0.99f);
			}
		}
		return obj;
	}

	/// <summary>
	/// Sword attace effect.
	/// </summary>
	public void SwardAttaceEffect(Vector3[] tartPos ,Transform parents,string style,int quality){
		// Each target position gets one effect instance parented under parents, except Guardian,
		// which uses only tartPos[0] and so needs a non-empty array. Soldier plays its sound once
		// after the loop, while Archer and Magician play theirs once per target. obj is
		// overwritten on each pass and nothing is returned, and an unknown style spawns nothing.
		GameObject obj=null;
		if(style=="Guardian"){
			obj = Object.Instantiate(Resources.Load("Effect/Wanwangzhiwang/kuangzhanshigongji/guaid"))as GameObject;
			// The parent is assigned before localPosition so the target position is read in the
			// parent's local space.
			obj.transform.parent = parents;
			obj.transform.localPosition = tartPos[0]; 
			AudioManager.instance.play("sounds/guard_attack");
			
		}else if (style=="Soldier"){
			//创建一个实例
			for(int count=0; count<tartPos.Length;count++)		{
						obj = Object.Instantiate(Resources.Load("Effect/Wanwangzhiwang/DaoGuang/Dao"))as GameObject;
						obj.transform.parent = parents;
						obj.transform.localPosition = tartPos[count];
			}
			AudioManager.instance.play("sounds/soldier_attack");
		}else if(style=="Archer"){
			//创建一个实例
			for(int count=0; count<tartPos.Length;count++)		{
				obj = Object.Instantiate(Resources.Load("Effect/Wanwangzhiwang/gongjianshougongji/archer"))as GameObject;
				obj.transform.parent = parents;
				obj.transform.localPosition = tartPos[count];
				AudioManager.instance.play("sounds/elf_attack");
			}
			
		}else if(style=="Magician"){
			
			for(int count=0; count<tartPos.Length;count++)		{
						obj = Object.Instantiate(Resources.Load("Effect/AOE/BeamDamage/Beam"))as GameObject;
						obj.transform.parent = parents;
						obj.transform.localPosition = tartPos[count];
						AudioManager.instance.play("sounds/magic_attack");
			}
		}
	}


	/// <summary>
	/// 生成士兵子弹方法
	/// </summary>
	/// <param name="parents">攻击父物体</param>
	/// <param name="targetPosition">攻击目标位置</param>
	/// <param name="startPos">攻击子弹发射起始位置</param>
	/// <param name="quality">品质</param>
	public void InstantiateBullet(Transform parents, Vector3 targetPosition, Vector3 startPos,string style,int quality ){

		// Soldier uses the same prefab for every quality from 1 to 6, while Magician and Archer
		// pick per-quality prefabs. An unknown style, or a quality outside 1 to 6, leaves obj null
		// for the transform setup below.
		GameObject obj=null;
		if(style=="Soldier")
		{
			switch (quality){
			case 1:
				obj = Object.Instantiate(Resources.Load("bulletAttack/abullet"))as GameObject;
				break;
			case 2:
				obj = Object.Instantiate(Resources.Load("bulletAttack/abullet"))as GameObject;
				break;
			case 3:
				obj = Object.Instantiate(Resources.Load("bulletAttack/abullet"))as GameObject;
				break;
			case 4:
				obj = Object.Instantiate(Resources.Load("bulletAttack/abullet"))as GameObject;
				break;
			case 5:
				obj = Object.Instantiate(Resources.Load("bulletAttack/abullet"))as GameObject;
				break;
			case 6:
				obj = Object.Instantiate(Resources.Load("bulletAttack/abullet"))as GameObject;
				break;
			}
		}
		else if(style=="Magician")
		{
			switch (quality){
			case 1:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_A/6m_zidan"))as GameObject;
				break;
			case 2:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_B/6m_zidan"))as GameObject;
				break;
			case 3:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_C/6m_zidan"))as GameObject;
				break;
			case 4:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_D/6m_zidan"))as GameObject;
				break;
			case 5:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_E/6m_zidan"))as GameObject;
				break;
			case 6:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Magic_F/6m_zidan"))as GameObject;
				break;
			}
		}
		else if(style=="Archer")
		{
			switch (quality){
			case 1:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_A/zidan"))as GameObject;
				break;
			case 2:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_B/zidan"))as GameObject;
				break;
			case 3:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_C/zidan"))as GameObject;
				break;
			case 4:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_D/zidan"))as GameObject;
				break;
			case 5:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_E/zidan"))as GameObject;
				break;
			case 6:
				obj = Object.Instantiate(Resources.Load("PVZ/orgabisms/Elf_F/zidan"))as GameObject;
				break;
				
			}
		}
		obj.transform.parent = parents;
		obj.transform.localPosition = startPos;
		obj.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		// The direction is the raw offset from start to target in parent-local space and is not
		// normalised: start (0,0,0) and target (3,4,0) give (3,4,0).
		Vector3 direct = targetPosition - startPos;
		// The loaded prefab must carry a Bullet component for this call to reach initData.
		obj.GetComponent<Bullet>().initData(direct, targetPosition, 3, true);
	}
}
