/// <summary>
/// A rectangle given by its centre and size, as NGUI widgets are placed.
/// </summary>
public class Rectangle {

	public float x;
	public float y;
	public float width;
	public float height;

	public Rectangle(float x,float y,float width,float height) {
		this.x=x;
		this.y=y;
		this.width=width;
		this.height=height;
	}

	public static bool isHit(Rectangle r1,Rectangle r2) {
		return System.Math.Abs(r1.x-r2.x)*2<r1.width+r2.width&&System.Math.Abs(r1.y-r2.y)*2<r1.height+r2.height;
	}
}
