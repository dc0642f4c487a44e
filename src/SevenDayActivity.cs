/*
 * Reads a seven-day activity. After the base fields come a state byte, a signed award index byte,
 * and a counted list of awards. Each award holds an icon string, an award string and its own
 * counted list of strings stored in tiaojian.
 */
using UnityEngine;

public class SevenDayActivity : OperatorActivity {
    public string[][] tiaojian;
    public int State =0;
    public int awardIndex = 0;
    public string[] award;
    public string[] awardIcon;

    /// <summary>
    /// Three fixed translation keys, listed from three to one.
    /// </summary>
    public string[] awardName = { "@active_sevenDayAward_three", "@active_sevenDayAward_two", "@active_sevenDayAward_one" };

    public override object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        State = data.readUnsignedByte();
        // Read as a signed byte, unlike the unsigned counts.
        awardIndex = data.readByte();
        int len = data.readUnsignedByte();
        tiaojian = new string[len][];
        award = new string[len];
        awardIcon = new string[len];
        for (int i = 0; i < len; i++)
        {
            awardIcon[i] = data.readUTF();
            award[i] = data.readUTF();
            int length = data.readUnsignedByte();
            tiaojian[i] = new string[length];
            for (int j = 0; j < length; j++)
            {
                tiaojian[i][j] = data.readUTF();
            }
        }
        
        return this;
    }


}
