/// <summary>
/// A magic book whose buff also puts an effect on the manor, taken off again when the buff ends
/// (Service.reset).
/// </summary>
public class EffectMagicBook : MagicBook
{
	private int effectSid;

	public int getEffectSid() {
		return effectSid;
	}

	public override void use(Player player, int count) {
		base.use(player, count);
		ChangeAttributeEffect effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(effectSid);
		if (effect != null) player.getManorBases().addEffect(effect);
	}
}
