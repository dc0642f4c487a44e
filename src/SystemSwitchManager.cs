/// <summary>
/// Keeps feature switches as bit flags in the manor's systemSwitch value. checkSystemSwitch returns
/// true when the bit is clear. setSystemSwitch with true clears the bit (the XOR runs only when the
/// bit is set), and with false sets it; e.g. value 5 with SWITCH3 and true becomes 1.
/// </summary>
public class SystemSwitchManager {
    public const int SWITCH1 = 1;
    public const int SWITCH2 = 2;
    public const int SWITCH3 = 4;
    public const int SWITCH4 = 8;
    public const int SWITCH5 = 16;

    public const int SWITCH6 = 32;
    public const int SWITCH7 = 64;
    //公共函数

    public static bool checkSystemSwitch(int systemSwitch, int type) {
        return (systemSwitch & type)==0;
    }
    public static void setSystemSwitch(ManorBases manorBases, int type, bool boolean) {
        int systemSwitch = manorBases.getSystemSwitch();
        if (boolean) {
            if ((systemSwitch & type) != 0) {
                systemSwitch = systemSwitch ^ type;
            }
        } else {
            systemSwitch = systemSwitch | type;
        }
        manorBases.setSystemSwitch(systemSwitch);
    }
}
