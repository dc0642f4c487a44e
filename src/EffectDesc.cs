/*
 * Fills one effect row: name and description joined by a colon, then the next value with a plus
 * sign, formatted by StringKit.PERCENT_FORMAT1 unless cex is 2.
 */
using UnityEngine;

public class EffectDesc : MonoBehaviour {

	public UILabel descLabel;

	public UILabel nextLabel;

	public UISprite spriteFlags;

	public void setData(string name,string desc,double nextEffectValue,string style,int cex)
	{
		descLabel.text=name+":"+desc;
		if(cex==2){
			nextLabel.text="+"+nextEffectValue.ToString();
		}else{
			nextLabel.text="+"+nextEffectValue.ToString(StringKit.PERCENT_FORMAT1);		
		}

		spriteFlags.spriteName=style;
	}

}
