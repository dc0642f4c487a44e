/// <summary>
/// A prop that opens into its award; getTotalAward sums the award of count packs.
/// </summary>
public class GiftPackage : Prop
{
	public Award getTotalAward(int count) {
		Award total = Award.newVariableAward();
		for (int i = 0; i < count; i++) {
			Award award = (Award)Award.factory.newSample(awardSid);
			award.init(Player.self);
			total.addAward(award);
		}
		return total;
	}
}
