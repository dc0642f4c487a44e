/*
 * Shows one message in two labels. InitMessage splits the text at its first comma and puts the
 * prefix in lineLabel. The remainder goes in firstNameMessage, led by spaces from StrLength, and
 * the message is stored as the button's data.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Text;

public class MessageContent : MonoBehaviour {
	public Message showMessage;
	public UILabel firstNameMessage;
	public UILabel lineLabel;
	public NGUI_buttonBase nguibuttonbase;
	string[] msg;
	string space = string.Empty;

	public void setData (string msg) {
		this.firstNameMessage.text = "    " + msg;
	}

	public void InitMessage (Message thisMessage, string firstname, int index) {
		// A null text clears both labels and returns before showMessage or the button data are
		// set.
		if (firstname == null) {
			lineLabel.text = string.Empty;
			firstNameMessage.text = string.Empty;
			return;
		}

		showMessage = thisMessage;
		// Count 2 keeps later commas in the body: "a,b,c" gives ["a", "b,c"].
		msg = firstname.Split (new char[] { ',' }, 2);
		if (msg == null || msg.Length == 1) {
			firstNameMessage.text = firstname;
		}else {
			space = StrLength (msg [0]);
			lineLabel.text = msg [0];
			firstNameMessage.text = space + msg [1];
		}
		nguibuttonbase.data = thisMessage;
	}

	public string NumLine (string text, string val, int c) {
		string Num = string.Empty;
		return Num;
	}

	public string StrLength (string str) {
		string length = string.Empty;
		// Letters, digits and the characters [, ] and - add nothing. Any other character adds two
		// spaces if Encoding.Default needs several bytes for it, else one, so "[x] y" yields a
		// single space.
		for (int index = 0; index < str.Length; index++) {
			if (Regex.IsMatch (str [index].ToString(), "^[A-Za-z0-9]+$") || str[index] == '[' || str[index] == ']' || str[index] == '-') {
				continue;
			}else {
                byte[] by = Encoding.Default.GetBytes(str.Substring(index, 1));
				if (by.Length > 1) {
					length = length + "  ";
				}else {
					length = length + " ";
				}
			}
		}
		return length;
	}
}
