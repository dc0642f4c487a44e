/// <summary>
/// A prop that starts a timed manor buff (a Service) of incrType raising it by incrPer while
/// it lasts; time is the buff length in seconds of one book.
/// </summary>
public class MagicBook : Prop
{
	private int incrType;
	private double incrPer;
	private int time = Service.MAGIC_TIME;

	public int getIncrType() {
		return incrType;
	}

	public double getIncrPer() {
		return incrPer;
	}

	public override void use(Player player, int count) {
		player.getManorBases().addService(new Service(getSid(), time * count));
	}
}
