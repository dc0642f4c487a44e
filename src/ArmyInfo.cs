/*
 * Carries a report about a player's army: name, map coordinates, a time and a type code
 * (TYPE_FIGHT or TYPE_DEFENCE), read and written as one byte record.
 */
using System.Runtime.CompilerServices;


public class ArmyInfo
{
	public static int TYPE_FIGHT = 1;
	
	public static int TYPE_DEFENCE = 2;

	private string playerName;

	private int x;
	private int y;

	private int time;

	private int type;
	
	public ArmyInfo(){
	}
	

	public int getTime(){
		return time;
	}

	public string getPlayerName(){
		return playerName;
	}

	public int getType(){
		return type;
	}

	public int getX(){
		return x;
	}

	public int getY(){
		return y;
	}

	/// <summary>
	/// Field order (name, x, y, time, then type as one byte) must match bytesRead; type reads back
	/// unsigned, 0 to 255.
	/// </summary>
	public void  bytesWrite(ByteBuffer data){
		data.writeUTF(playerName);
		data.writeInt(x);
		data.writeInt(y);
		data.writeInt(time);
		data.writeByte(type);
	}

	public System.Object  bytesRead(ByteBuffer data){

        playerName = data.readUTF();
        x = data.readInt();
        y = data.readInt();
        time = data.readInt();
        type = data.readUnsignedByte();
		return this;
	}
}
