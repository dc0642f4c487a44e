using System;

/// <summary>
/// A rune levelled with props. Per-level tables (propNums, proSuccess, high_limit_luck) are indexed
/// by the current level, so each must have an entry for every level the rune can reach.
/// </summary>
public class Rune :Sample{
	private int runeLevel;
	private String runeStyle;
	private String runeName;
	private int runeType;
	private String desc;
	private int[] effectSids;
	private ChangeAttributeEffect[] attributeEffects = new ChangeAttributeEffect[4];
	private int propSid;
	private int[] propNums;
	private float[] proSuccess;
	private int luckValue;
	private int[] high_limit_luck;
	
	public static SampleFactory factory = new SampleFactory();
	

	public static int PLAYER_LIMIT_LEVEL = 30;
	public static int RUNE_LIMIT_LEVEL = 60;
	
	public static int[] orderLeves ;
	public static int orderSid ;
	public static int[] orderPropNums;
	public Rune() {
	}

	public int getNextLuckHighLimit() {
		return high_limit_luck[runeLevel];
	}
	public void setLuckValue(int luckValue) {
		this.luckValue = luckValue;
	}

	public int getLuckValue() {
		return luckValue;
	}

	public void incrLuckValue(int value) {
		luckValue += value;
	}

	public void clearLuckValue() {
		luckValue = 0;
	}

	public int getLevel() {
		return runeLevel;
	}
	
	/// <summary>
	/// Returns {order, level within that order}. Example: orderLeves {0,10,20} at level 15 gives
	/// {2,5}. A level outside every band leaves {0,0}.
	/// </summary>
	public int[] getOrderLevels(){
		int[] rs = new int[2];
		int l = getLevel();
		for(int i =1 ; i < orderLeves.Length; i ++){
			if(l > orderLeves[i-1] && l <= orderLeves[i] ){
				rs[0] = i;
				rs[1] = l - orderLeves[i-1];
				break;
			}
		}
		return rs;
	}

	public int getOrder() {
		int rs = 1;
		int l = getLevel();
		for(int i =1 ; i < orderLeves.Length; i ++){
			if(l > orderLeves[i-1] && l <= orderLeves[i] ){
				rs = i;
				break;
			}
		}
		return rs;
	}

	public int getMaxOrder(){
		return orderLeves.Length-1;
	}
	
	public int getMaxOrderLevel(){
		int rs = 1;
		int l = getLevel();
		for(int i =1 ; i < orderLeves.Length; i ++){
			if(l > orderLeves[i-1] && l <= orderLeves[i] ){
				rs = orderLeves[i]-orderLeves[i-1];
				break;
			}
		}
		return rs;
	}
	
	public String getStyle() {
		return runeStyle;
	}

	public String getName() {
		return runeName;
	}

	public String getDesc() {
		return desc;
	}

	public int getType() {
		return runeType;
	}

	/// <summary>
	/// Prefers an effect instance already held by the player's manor. effectSids must have at most
	/// 4 entries.
	/// </summary>
	public ChangeAttributeEffect[] getRuneEffects() {
		for (int i = 0; i < effectSids.Length; i++) {
			ChangeAttributeEffect cAttrEffect = Player.self.getManorBases().getEffect(effectSids[i]);
			if(cAttrEffect == null){
				cAttrEffect =(ChangeAttributeEffect) ChangeAttributeEffect.factory.newSample(effectSids[i]);
				attributeEffects[i] = cAttrEffect;
			}else{
				attributeEffects[i] = cAttrEffect;
			}
		}
		return attributeEffects;
	}
	

	public Prop getProp() {
		Prop prop = (Prop) Prop.factory.newSample(propSid);
		return prop;
	}

	public Prop getOrderProp() {
		Prop prop = (Prop) Prop.factory.newSample(orderSid);
		return prop;
	}
	/// <summary>
	/// Order 0 would index -1, but getOrder never returns below 1; orders above 5 need no props.
	/// </summary>
	public int getOrderNeedNum() {
		int o = getOrder();
		int num = 0;
		if(o <= 5){
			num = orderPropNums[o-1];
		}
		return num;
	}

	public int getPropSid() {
		return propSid;
	}
	
	public int getOrderSid() {
		return orderSid;
	}
	

	public int getPropNum() {
		return propNums[runeLevel];
	}


	/// <summary>
	/// 0 means the rune can be upgraded; each other code is one failed condition, checked in this
	/// order.
	/// </summary>
	public int checkUp() {
		if (Player.self.getLevel() < PLAYER_LIMIT_LEVEL) {
			return 1;
		}
		Rune rune = Player.self.getManorBases().getRune(getSid());
		if (rune == null) {
			return 3;
		}
		if (rune.getLevel() >= RUNE_LIMIT_LEVEL) {
			return 4;
		}
		if (!Player.self.getBundle().checkDecrProp(propSid,getPropNum())) {
			return 5;
		}
		return 0;
	}

	public void decrProp() {
		Player.self.getBundle().decrProp(propSid, getPropNum());
	}

	public float getProSuc() {
		return proSuccess[runeLevel];
	}

	public void uplevel() {
		runeLevel++;
	}

	public void addEffect(ManorBases manorBases) {
		ChangeAttributeEffect cAttrEffect = null;
		for (int i = 0; i < effectSids.Length; i++) {
			cAttrEffect = (ChangeAttributeEffect) ChangeAttributeEffect.factory.newSample(effectSids[i]);
			// The effect takes the current rune level, so add it again after each uplevel.
			cAttrEffect.setLevel(runeLevel);
			manorBases.addEffect(cAttrEffect);
		}
	}

	/// <summary>
	/// Keeps the higher of the two levels.
	/// </summary>
	public void combine(Rune rune) {
		if (runeLevel < rune.getLevel()) {
			runeLevel = rune.getLevel();
		}
	}

	public override object bytesRead(ByteBuffer data) {
		runeLevel = data.readUnsignedByte();
		luckValue = data.readInt();

		return this;
	}
}
