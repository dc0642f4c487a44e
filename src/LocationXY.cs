/// <summary>
/// Named grid position that can be written to and read back from a ByteBuffer.
/// </summary>
public class LocationXY
{

    private int x;
    private int y;
	private string str;
	
    public LocationXY() {
    }

    public void init(string str , int x, int y) {
        this.str = str;
        this.x = x;
        this.y = y;
    }


    public int getX() {
        return x;
    }

    public int getY() {
        return y;
    }

    public string getStr() {
        return str;
    }

    /// <summary>
    /// Compares the coordinates alone and ignores the string, so differently named locations at the
    /// same point match.
    /// </summary>
    public bool chectSameLocaton(LocationXY locationXY){
        if (x == locationXY.getX() && y == locationXY.getY()) {
            return true;
        }
        return false;
    }
	
	   public void bytesWrite(ByteBuffer data) {
        data.writeInt(x);
        data.writeInt(y);
        data.writeUTF(str);
    }

    /// <summary>
    /// Reads in the same order that bytesWrite writes (x, y, then the UTF string) and returns
    /// itself so a call can be chained.
    /// </summary>
    public object bytesRead(ByteBuffer data) {
        x = data.readInt();
        y = data.readInt();
        str = data.readUTF();
        return this;
    }

}
