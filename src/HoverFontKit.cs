using UnityEngine;

/// <summary>
/// Floating battle numbers: a label under parent that goes away after its time.
/// </summary>
public static class HoverFontKit {

	private class Remover : TimerListener {
		private GameObject target;
		public Remover(GameObject target) {
			this.target=target;
		}
		public void onTimer(TimerEvent timerEvent) {
			TimerCenter.timerCenter.removeEvent(timerEvent);
			if(target!=null) Object.Destroy(target);
		}
	}

	/// <summary>
	/// text is "caption,value"; the caption may be an "@key". The label shows for seconds seconds.
	/// </summary>
	public static void show(string text,Color color,Vector2 position,float seconds,Transform parent) {
		int comma=text.IndexOf(',');
		string caption=comma<0?text:text.Substring(0,comma);
		string value=comma<0?"":text.Substring(comma+1);
		GameObject go=new GameObject("HoverFont");
		go.transform.parent=parent;
		go.transform.localPosition=new Vector3(position.x,position.y,-200);
		UILabel label=go.AddComponent<UILabel>();
		label.text=(caption.Length>0?Translator.trans(caption)+" ":"")+value;
		label.color=color;
		TimerCenter.timerCenter.addEvent(new TimerEvent(new Remover(go),"hoverFont",(long)(seconds*1000)));
	}
}
