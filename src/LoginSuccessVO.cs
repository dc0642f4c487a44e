/*
 * LitJson fills these fields by name from the auth success body.
 */
using UnityEngine;

public class LoginSuccessVO {
	public string loginurl = string.Empty;
	public string game_base_url = string.Empty;
	public string game_tongji_id = string.Empty;
}
