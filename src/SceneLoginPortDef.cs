/// <summary>Where the game server listens and the login ports (settings a test may change).</summary>
public class SceneLoginPortDef
{
	public static string IP_ADRESS = "127.0.0.1";
	public static int SOCKET_PROT = 8010;
	public static int CERTIFY_PORT = 8011;
}
