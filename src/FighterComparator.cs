public class FighterComparator : Comparator {

	public FighterComparator() {
	}

	/// <summary>
	/// Non-null before null, then live before dead; otherwise the two count as equal.
	/// </summary>
	public int compare(object obj1, object obj2) {
		Fighter f1 = (Fighter) obj1;
		Fighter f2 = (Fighter) obj2;
		if (f1 != null && f2 == null) {
			return -1;
		}
		if (f1 == null && f2 != null) {
			return 1;
		}
		if (f1 == null && f2 == null) {
			return 0;
		}
		if (!f1.isDead() && f2.isDead()) {
			return -1;
		}
		if (f1.isDead() && !f2.isDead()) {
			return 1;
		}
		return 0;
	}
}
