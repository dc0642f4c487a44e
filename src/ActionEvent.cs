/// <summary>
/// The event handed to a listener: who raised it, the action name, the payload and a free slot.
/// type is OK or ERROR; a reply carries a ByteBuffer as parameter when OK and a DataAccessException
/// when not, so an event whose parameter is an exception never counts as OK.
/// </summary>
public class ActionEvent {

	public const int ERROR=0;
	public const int OK=1;

	public object source;
	public int type;
	public object action;
	public object parameter;
	public object temp;

	public ActionEvent(object source,object action):this(source,OK,action,null) {
	}

	public ActionEvent(object source,int type,object action,object parameter) {
		this.source=source;
		this.type=type;
		this.action=action;
		this.parameter=parameter;
	}

	public bool isOK() {
		return type==OK&&!(parameter is System.Exception);
	}

	public object getTemp() {
		return temp;
	}

	public void setTemp(object temp) {
		this.temp=temp;
	}

	public override string ToString() {
		return base.ToString()+"[source="+source+",type="+type+",action="+action+"]";
	}
}
