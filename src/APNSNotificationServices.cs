/*
 * Stores the player id, plantID and serverID given to init, then joins them with a device token
 * into a token-registration request string.
 */
using UnityEngine;
using System;

 
/**
 * 用于APNS 服务，拼接Token提交地址
 */
public class APNSNotificationServices :MonoBehaviour, ActionListener {

	static string APNS_URL = "http://push.example:1100";

	bool _tokenSent;
	bool _inited;
	long _pid;
	int _plantID;
	int _serverID;

	public void init ( long pid , int plantID , int serverID ) {
		_pid = pid;
		_plantID = plantID;
		_serverID = serverID;
		_inited = true;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	 
	// Update is called once per frame
	void Update () {
		if ( !_tokenSent ) {
	 
		}
	}
	
	public void action ( ActionEvent e ) {
	}

	string apnsFormatString ( byte[] token ) {
		// The token becomes hex with its separators removed: BitConverter.ToString turns {0x0A,
		// 0xFF} into "0A-FF", and the Replace call reduces that to "0AFF".
		return APNS_URL + "/tokenregist?pid=" + _pid + "&plantID=" + _plantID + "&serverID=" + _serverID 
			+ "&token=" + BitConverter.ToString(token).Replace("-",string.Empty);
	}

}
