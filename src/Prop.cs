/// <summary>
/// A bag item. useType names the window a prop opens instead of the plain use dialog (0 for none);
/// theirType is the bag tab (1 add, 2 treasure, 3 other); using a prop grants its award once per
/// unit. salePrice is the price of one unit.
/// </summary>
public class Prop : Sample
{
	public const int COMMANDER = 1;
	public const int MAGICBOOK = 2;
	public const int WRITEBOOK = 3;
	public const int REDSTONE = 4;
	public const int GREENSTONE = 5;
	public const int BLUESTONE = 6;
	public const int ORANGESTORE = 7;
	public const int SUIJIZUOBIAO = 8;
	public const int ZHIDINGZUOBIAO = 9;

	public static SampleFactory factory = new SampleFactory();

	private string name;
	private string describe;
	private string style;
	private int useType;
	private int theirType = 3;
	private bool usable = true;
	private int salePrice;
	private int buyNeedLevel;
	private int maxNums = 9999;
	protected int awardSid;
	protected int nums = 1;

	public string getName() {
		return name;
	}

	public string getDescribe() {
		return describe;
	}

	public string getStyle() {
		return style;
	}

	public int getUseType() {
		return useType;
	}

	public int getTheirType() {
		return theirType;
	}

	public bool canUse() {
		return usable;
	}

	public int getNums() {
		return nums;
	}

	public void setNums(int nums) {
		this.nums = nums;
	}

	public int getSaleOriPrice() {
		return salePrice;
	}

	/// <summary>The price of the whole stack.</summary>
	public int getSalePrice() {
		return salePrice * nums;
	}

	public int getBuyNeedLevel() {
		return buyNeedLevel;
	}

	/// <summary>The most of this prop the bag holds, and so the most one purchase may buy.</summary>
	public int getMaxNums() {
		return maxNums;
	}

	/// <summary>A plain prop has nothing that depends on the player.</summary>
	public virtual void init(Player player) {
	}

	/// <summary>0 ok, 1 not usable, 2 fewer than count units held.</summary>
	public virtual int checkUse(Player player, int count) {
		if (!usable) return 1;
		if (count <= 0 || nums < count) return 2;
		return 0;
	}

	/// <summary>Grants the award once per unit used; the caller removes the units from the bag.</summary>
	public virtual void use(Player player, int count) {
		if (awardSid == 0) return;
		for (int i = 0; i < count; i++) {
			Award award = (Award)Award.factory.newSample(awardSid);
			award.init(player);
			award.award(player, 0);
		}
	}

	/// <summary>The caller has read the sid; then nums as an int.</summary>
	public override object bytesRead(ByteBuffer data) {
		nums = data.readInt();
		return this;
	}

	public override void bytesWrite(ByteBuffer data) {
		base.bytesWrite(data);
		data.writeInt(nums);
	}
}
