/*
 * A list item that shows one Angle: its quality-coloured name, the names of its effects one per
 * line, and its head sprite. The head is tinted dark and marked with a sword sprite when isSword
 * is set. The angle must be assigned before update is called, because update does nothing while it
 * is null.
 */
using UnityEngine;

public class AngleSetItem : MonoBehaviour,IView {
	
	private Angle _angle;
	
	public UILabel nameLabel;
	
	public UILabel descLabel;

	public DragIcon dragIcon;
	
	public UISprite head;
	
	public bool isSword;
	
	public UISprite swordSprite;
	
	public Angle angle{
		set{this._angle = value;}
		get{return _angle;}
	}
	
	public void update(){
		if(_angle != null){
			nameLabel.text = ColorKit.setLabelColor(_angle.getName(),_angle.getQuality());				
	
			string str = string.Empty;
			for(int i = 0; i < _angle.getEffectSids().Length; i++)
			{
				ChangeAttributeEffect effect = ChangeAttributeEffect.factory.newSample(_angle.getEffectSids()[i]) as ChangeAttributeEffect;
				str+=effect.getName() + "\n";
			}
			descLabel.text = str;
			
			head.spriteName = _angle.getStyle();
			if(isSword){
				swordSprite.gameObject.SetActive(true);
				// The dark tint (122,66,66) pairs with the visible sword sprite. The else branch
				// restores plain white.
				head.color = new Color32(122,66,66,255);	
			}else{
				swordSprite.gameObject.SetActive(false);
				head.color = new Color32(255,255,255,255);	
			}
		}
	}
	
	/// <summary>
	/// Removes this object's UIPanel component at start.
	/// </summary>
	void Start(){	
		Destroy(GetComponent<UIPanel>());
	}
}
