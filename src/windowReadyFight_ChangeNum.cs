/*
 * A secondary window for choosing how many soldiers of one type to add to an army. setArmy must
 * run before begin, because begin reads the soldier and army to set the cap: the lower of the
 * commander value and the soldiers outside that army. The slider holds the choice as a fraction of
 * that cap. The input text, holding the add or reduce buttons, and scene change types 61, 62 and
 * 63 all move the slider. onValueChange turns the fraction into the count shown in the input.
 */
using UnityEngine;
/*
窗口-战斗准备，调整士兵数量二级窗口
*/
public class windowReadyFight_ChangeNum : NGUI_windowBase {
	public WindowCloseButton closeButton;
	public UISprite sIco;						    //图标
	public UILabel sName;						    //名字
	public UILabel sLv;	
	public UILabel sNum;
	public UISlider sNumSlider;
	public UIInput input;										
	public UIImageButton reduceButton;
	public UIImageButton addButton;
	public UIImageButton maxButton;
	public UIImageButton okButton;
	private Soldier _soldier;
	private int _maxNum;
	/// <summary>
	/// The slider step for one soldier.
	/// </summary>
	private float _minPercent;
	public int maxNum;
	public int lastNum;//上次留守总数，从服务端获得，可能与当前distance不同

    /// <summary>
    /// True until downTime is recorded for the current press; mouse-up sets it back.
    /// </summary>
    private bool isAssigned = true;//只赋值一次

	private Army _army;
	
	private RaycastHit hit;
	private Ray ray;
	private Camera uiCamera;
	private bool isClick= false;
	private float downTime = 0;//鼠标按下去时刻

	public override void init(){
        base.init();
        // Registers for the scene change events handled in change.
        SceneManager.instance.getScene().addListener(this);
		uiCamera = GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
	}
	
	protected override void begin(){
		base.begin();
		input.onSubmit = onSubmit;
		sNumSlider.onValueChange = onValueChange;
		_maxNum = Mathf.Min(Player.self.getManorBases().getCommanderValue(), _soldier.getNumsExceptArmy(_army));
		// For example, a cap of 40 gives 0.025; a cap of 0 gives 0 so nothing is divided by zero.
		_minPercent = _maxNum == 0 ? 0 : (float)1/_maxNum;
		sNumSlider.sliderValue = _minPercent;//最小进军数量一个士兵
		sNumSlider.ForceUpdate();
		onValueChange(_minPercent);
	}

	public void Update(){

		// While the field is selected, its text is re-read every frame, so the slider follows
		// typing.
		if(input.selected){
			onSubmit(input.text);
		}
		// Checked every fifth frame. Holding more than 1.5 s over addButton or reduceButton moves
		// one soldier per check.
		if(Time.frameCount % 5 == 0){
			ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			if(Input.GetMouseButton(0)){
				if(Physics.Raycast(ray, out hit)){
					if(isAssigned){
						downTime = Time.realtimeSinceStartup;
						isAssigned = false;
					}
					if(Time.realtimeSinceStartup - downTime > 1.5f){
						isClick = false;
						if(hit.transform.name.Equals("addButton") && !isClick){
							addFun();
						}
						else if(hit.transform.name.Equals("reduceButton") && !isClick){
							reduceFun();
						}
					}
				}
			}
		}
		// Mouse-up makes the next press record a new downTime.
		if(Input.GetMouseButtonUp(0)){
			isClick = true;
			isAssigned = true;
		}
	}
	public void setArmy( Army army , Soldier soldier)
	{
		_army = army;
		_soldier = soldier;
		lastNum = army.getSoldierNum(_soldier.getSid());
        update();
	}
	
	public void onSubmit(string text){
		for(int i=0;i<text.Length;i++){
			// Any non-digit character clears the field and shows 0.
			if(!StringKit.isNumber(text,i)){
				Alert.show(Translator.trans("alert"),Translator.trans("inputError"));

				input.text = string.Empty;
				onValueChange(0);
				sNumSlider.ForceUpdate();
				return;
			}
		}
		
		if(text != string.Empty){
			// Values above the cap are cut to it. For example, "55" with a cap of 40 gives 40,
			// which is slider 1.
			int val = int.Parse(text);
			val = Mathf.Min(val,_maxNum);
            sNumSlider.sliderValue = _maxNum == 0 ? 0 : (float)val / _maxNum;
            sNumSlider.ForceUpdate();
		}
	}

    public override void update() {
        base.update();
        if (_soldier != null) {
            // update truncates here, while onValueChange rounds.
            int val = (int)(sNumSlider.sliderValue * _maxNum);
            input.text = val.ToString();
            sName.text = ColorKit.setLabelColor(_soldier.getName(), _soldier.getQuality() - 1);
            sIco.spriteName = _soldier.getHeadStyle();
        }
    }

    public Soldier soldier {
		get {
			return _soldier;
		}
	}

	public void onValueChange(float val){
		// For example, 0.55 × 10 = 5.5, which rounds to 6.
		int num = Mathf.RoundToInt(val * _maxNum);
		input.text = num.ToString();
	}
	
	private void addFun(){
		sNumSlider.sliderValue += _minPercent;
		sNumSlider.ForceUpdate();
	}

	private void reduceFun(){
			sNumSlider.sliderValue -= _minPercent;
			sNumSlider.ForceUpdate();
	}

	public override void change(object source,int type) {
        // 3029 closes the window through the close button's OnClick; 61 and 62 step one soldier up
        // or down; 63 jumps to the cap.
        if (type == 3029){
			closeButton.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
		}
		else if(type == 61){
			sNumSlider.sliderValue += _minPercent;
			sNumSlider.ForceUpdate();
			isClick = true;
		}
		else if(type == 62){
			sNumSlider.sliderValue -= _minPercent;
			sNumSlider.ForceUpdate();
			isClick = true;
		}
		else if(type == 63){
			sNumSlider.sliderValue = 1;
			sNumSlider.ForceUpdate();
		}
    }
}
