/*
 * Lists battle cities in a grid of slots. On begin it registers with the scene, hides every slot
 * and sends request 1022 with a single byte 1 while a loading indicator shows. action reads the
 * reply as a count byte, then per entry a presence flag, a type short, the record's own data and a
 * state byte, builds each record through the factory and hands the array to setData. Clicking a
 * slot arrives as change type 3039, which opens the detail window with that slot's record and
 * closes this window.
 */
using UnityEngine;
using System.Collections;

public class WindowBattleCity : NGUI_windowBase, ActionListener
{
	public GameObject[] grids;
	CastleBases[] _castleBases;
	public override void init ()
	{
		base.init ();
	}
	
	protected override void begin ()
	{
		base.begin ();
		SceneManager.instance.getScene ().addListener (this);
		setLength (0);
		getBattleCityInfo ();
	}

	public void getBattleCityInfo ()
	{
		
		WindowLoadingManager.OpenLoading ();
		ByteBuffer b = new ByteBuffer ();
		b.writeByte (1);
		ActionEvent e = new ActionEvent (this, "getBattleCityInfo");
		DataAccessHandler.instance.access (TcpManager.connect, 1022, b, e);
	}
	
	public void action (ActionEvent actionEvent)
	{
		string s = (string)actionEvent.action;
		if (s == "getBattleCityInfo") {
			// The loading indicator is closed whether the request succeeds or fails.
			WindowLoadingManager.CloseLoading ();
			if (actionEvent.isOK ()) {
				ByteBuffer buf = (ByteBuffer)actionEvent.parameter;
				int num = buf.readByte ();
				_castleBases = new CastleBases[num];
				for (int i=0; i<num; i++) {
					// Entries whose flag is false stay null in the array, and setData hides
					// their slots.
					if (buf.readBoolean ()) {
						int type = buf.readShort ();
						CastleBases cases = Bases.factory.newSample (type) as CastleBases;
						cases.bytesShowRead (buf);
						cases.setState (buf.readUnsignedByte ());
						_castleBases [i] = cases;
					}
				}
				
				setData (_castleBases);
			} else {
				DataAccessException e = (DataAccessException)actionEvent.parameter;
				Log.error ("getBattleCityInfo is error,message=" + e.Message,e);
			}
		}
	}
	IEnumerator OpenLoad (float wtime)
	{
		yield return new WaitForSeconds (wtime);
		// Opens the loading window after the given delay in seconds.
		WindowManager.openWindow ("WindowLoading");
	}
	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	
	public void setData (CastleBases[] data)
	{
		setLength (data.Length);
		for (int i=0; i<data.Length; i++) {
			if (data [i] == null) {
				grids [i].SetActive (false);
				continue;
			}
			string s = data [i].getStyle ();
			// Two castle style names are swapped for icon sprite names. Every other style is used
			// as the sprite name directly.
			if (s == "build_castle_lv2")
				s = "icon_bases_castle1";
			else if (s == "build_castle_lv3")
				s = "icon_bases_kingcastle1";
			grids [i].transform.FindChild ("icon").GetComponent<UISprite> ().spriteName = s;
			grids [i].transform.FindChild ("name").GetComponent<UILabel> ().text = data [i].getName ();
			grids [i].GetComponent<NGUI_buttonBase> ().data = data [i];
		}
	}
	
	public void setLength (int num)
	{
		// If there are more entries than slots, no slot is changed.
		if (grids.Length < num) {
			return;
		}
		
		for (int i=0; i<num; i++) {
			grids [i].SetActive (true);
		}
		for (int i=num; i<grids.Length; i++) {
			grids [i].SetActive (false);
		}
	}
	
	public override void change (object source, int type)
	{
		base.change (source, type);
		if (type == 3039) {
			object data = ((NGUI_buttonBase)source).data;
			WindowBattleCityInfo w = WindowManager.openWindow ("WindowBattleCityInfo") as WindowBattleCityInfo;
			w.setData (data as CastleBases);
			// The detail window already holds the record, so this window can close.
			WindowManager.closeWindow(this.name,true);
		}
	}
}
