/*
 * Fills one city box with its style, name and occupying union, marking the union green when it
 * matches the player's union and red otherwise.
 */
using UnityEngine;

public class WindowWorldCityBox : MonoBehaviour {
	
	public UILabel cityName;
	public UILabel occupyUnionName;
	
	public UISprite icon;
	public UISprite occupySprite;
	public GameObject occupy;
	
	public void setData(CastleBases bases)
	{
		// A null city hides the whole box.
		if(bases==null)
		{
			gameObject.SetActive(false);
			return;
		}

		icon.spriteName = bases.getStyle();

		icon.MakePixelPerfect();
		
		cityName.text = bases.getName();
		
		// A city with no union name hides the occupation marker.
		if(bases.getUnionName()==null)
		{
			occupy.SetActive(false);
		}
		else
		{
			
			// Compares the union names as strings with the player's own union.
			if(bases.getUnionName() == Player.self.getManorBases().getUnionName())
			{
				occupySprite.spriteName = "icon_ui_bases_union";
				
				occupyUnionName.text = ColorKit.setLabelColor(bases.getUnionName() ,UILabelColor.GREEN);
			}
			else
			{
				occupySprite.spriteName = "icon_ui_bases_enemy";
				
				occupyUnionName.text = ColorKit.setLabelColor(bases.getUnionName() ,UILabelColor.RED);
			}
			occupy.SetActive(true);
		}
		
		gameObject.SetActive(true);
	}
}
