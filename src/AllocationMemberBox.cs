/*
 * Fills one member row: the member and its checkbox go to the button as an AllocationMsg. The name
 * is shortened by a width count in which a character taking more than one byte in the default
 * encoding counts as two.
 */
using UnityEngine;
using System.Text;

public class AllocationMemberBox : MonoBehaviour {

	public UICheckbox checkBox;
	public UILabel nameLabel;
	public NGUI_buttonBase button;

	public void setData(Member member,string name){
		AllocationMsg allocationMsg=new AllocationMsg();
		allocationMsg.member=member;
		allocationMsg.checkSelect=checkBox;
		button.data=allocationMsg;


		if (StrLength (name) > 8) {
			name=StrCut(name,8)+"..";
		}
		nameLabel.text=name;
	}
	public int StrLength(string str){
		int length=0;
		byte[]  ss;
		for (int i=0; i<str.Length; i++) {
			ss = System.Text.Encoding.Default.GetBytes(str.Substring(i, 1));
			if (ss.Length > 1) {
				length += 2;
			} else {
				length++;
			}
		}
		return length;
	}

	public string StrCut(string str, int length){
		int length1 = 0;
		byte[]  ss;
		StringBuilder sb = new StringBuilder();
		for (int i=0; i<str.Length; i++) {
			ss = System.Text.Encoding.Default.GetBytes(str.Substring(i, 1));
			if(ss.Length > 1){
				length1 += 2;
			} else {
				length1++;
			}
			// Stops before appending the character that brings the count to the limit, so the kept
			// text stays narrower than length; with a limit of 8, seven one-byte characters or
			// three two-byte ones are kept.
			if(length1 >= length) {
				break;
			}
			sb.Append(str[i]);
		}
		return sb.ToString();
	}
}
