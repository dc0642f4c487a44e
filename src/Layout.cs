using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places up to max items in a row (LANDSCAPE) or column (PORTRAIT) of cells across width (or
/// height), centred on the origin; removing an item closes the gap.
/// </summary>
public class Layout {

	private float width;
	private float height;
	private float cellWidth;
	private float cellHeight;
	private LAYOUT_MODE mode;
	private int max;
	private List<Transform> items=new List<Transform>();

	public Layout(float width,float height,float cellWidth,float cellHeight,LAYOUT_MODE mode,int max) {
		this.width=width;
		this.height=height;
		this.cellWidth=cellWidth;
		this.cellHeight=cellHeight;
		this.mode=mode;
		this.max=max;
	}

	public void removeItem(Transform item) {
		if(items.Remove(item)) reposition();
	}

	private void reposition() {
		int n=System.Math.Min(items.Count,max);
		for(int i=0;i<n;i++) {
			Vector3 p=items[i].localPosition;
			if(mode==LAYOUT_MODE.LANDSCAPE) p.x=(i-(n-1)/2f)*System.Math.Min(cellWidth,width/n);
			else p.y=(i-(n-1)/2f)*System.Math.Min(cellHeight,height/n);
			items[i].localPosition=p;
		}
	}
}
