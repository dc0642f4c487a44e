/*
 * Runs the level-gated feature guides inside the beginner guide window. Each Update first checks,
 * while no guide is running and the city scene is shown, whether the player qualifies for the
 * tavern, rune or camp guide; if so it builds that guide and raises isNext. When isNext is set,
 * the same Update then shows the running guide's next step. Windows and the delayed coroutines ask
 * for the next step through IsNext. isStart stops a second guide from starting while one runs. The
 * tavern guide hands over to the angel guide through SetTavernGuideEnd.
 */
using UnityEngine;
using System.Collections;

public class RunFunctionGuide : MonoBehaviour{
	/// <summary>
	/// Static, so it is shared by every instance. It is true while a guide runs.
	/// </summary>
	public static bool isStart = false;

	//等级限制
	const int TAVERN_LIMIT = 15;
	const int MAGIC_RUNE = 30;
	const int POWCAMP_LIMIT = 20;

	//功能开启等级
	int openLimit;
	//是否允许下一步
	bool isNext;

	public TavernGuide tavernGuide;
	public AngleGuide angleGuide;
	public RuneGuide runeGuide;
	public PowCampGuide powcampGuide;

	WindowBeginnerGuide beginGuide;

	bool isStartTavernGuide;
	bool isStartAngleGuide;
	bool isStartRuneGuide;
	bool isStartPowCampGuide;
   

	/// <summary>
	/// Resets the flags and guide references. angleGuide keeps whatever it held.
	/// </summary>
	void Start () {
		openLimit = 0;
		isStart = false;
		isNext = false;
		tavernGuide = null;
		runeGuide = null;
		beginGuide = null;
		powcampGuide = null;
	}
	/// <summary>
	/// Starts a guide when the player reaches its level, and moves the running guide one step each
	/// time a window sets IsNext.
	/// </summary>
	void Update () {
		isOpenRunFuncionGuide();
		if (isNext) {
			isNext = false;
			nextStep();
		}
	}

	public void DestroySelf(){
		DestroyImmediate (gameObject.GetComponent<RunFunctionGuide>());
	}


	//破坏酒馆引导
	public void SetTavernGuideEnd()
	{
		isStart = false;
		isStartTavernGuide = false; 
		// When the beginner window is still open and the tavern guide has finished, the angel
		// guide starts next. isStart stays true, and isNext makes the next Update show the angel
		// guide's first step.
		if(beginGuide!=null&& tavernGuide.isEnd()){
			isStart=true;		
			isNext=true;
			isStartAngleGuide = true;
		}
	}
	public void SetBeginMainFrame()
	{
		if (beginGuide != null)
		{
			beginGuide.mainFrameObj.transform.localPosition=new Vector3(1.2f,1800f,0f);
		}
	}

	//破坏吞符引导
	private void SetRuneGuideEnd()
	{
		// Clears the flags so no further step is shown, then records state 2 on the player.
		isStart = false;
		isStartRuneGuide = false; 
		isNext = false;
		Player.self.setState (2);
	}
	//强占修炼场
	private void SetPowCampGuideEnd()
	{
		isStart = false;
		isStartPowCampGuide = false; 
		isNext = false;
		// Opens the loading indicator, sends the server request, then records state 4 on the
		// player.
		SetAthletcsState ();
		Player.self.setState (4);
	}

	private void SetAthletcsState()
	{
		WindowLoadingManager.OpenLoading ();
		ByteBuffer msg = new ByteBuffer ();
		// The request is code 1041 with a single byte, 10. Its reply is routed to
		// "setAthleticsState" on this component.
		msg.writeByte (10);
		
		ActionEvent nextCode = new ActionEvent(this,"setAthleticsState");
		
		DataAccessHandler.instance.access (TcpManager.connect, 1041, msg, nextCode);
	}


	/// <summary>
	/// Has to be started as a coroutine. After the delay it asks for the next step, but only if the
	/// camp guide is still running.
	/// </summary>
	public IEnumerator NextPowCampStep(float time){

		yield return new WaitForSeconds (time);
		if(IsPowCamp){
			IsNext =true;
		}
		
	}
	/// <summary>
	/// Has to be started as a coroutine. It asks for the next step only if the rune guide is still
	/// running and an object tagged uiCamera exists.
	/// </summary>
	public IEnumerator NextRuneStep(float time){

		yield return new WaitForSeconds (time);
		if( GameObject.FindWithTag("uiCamera") != null && IsRuneGuide ){
			IsNext = true;

		}
		
	}
	public void SetAngleGuideEnd(){
		isStart = false;
		isNext = false;
		isStartTavernGuide=false;
		isStartAngleGuide=false;
		Player.self.setState(1);
	}


	//是否开启招福引导
	public bool nextStartAngleGuide(){
		// Returns true only when the tavern guide is not running, the tavern guide has finished,
		// and the angel guide has neither started nor been created. tavernGuide has to exist for
		// this check.
		if(isStartTavernGuide == false && tavernGuide.isEnd() ){
			if( isStartAngleGuide == false  && angleGuide ==null ){
				return true;
			}
			return false;
		}
		return false;
	}
	/// <summary>
	/// Only the tavern guide advances through this call.
	/// </summary>
	public void NextGuide(){
		if(IsTavernGuide)
		{ 
			IsNext = true;
		}
	}
	public bool IsTavernGuide
	{
		get{ return isStartTavernGuide;}
	}
	public bool IsPowCamp
	{
		get{ return isStartPowCampGuide;}
	}
	public bool IsRuneGuide
	{
		get{ return isStartRuneGuide;}
	}
	public bool IsAngleGuide
	{
		get{ return isStartAngleGuide;}
	}
	public void CloseBeginGuide(){
		// beginGuide is cleared only when the window was actually open.
		if(WindowManager.getWindow("WindowBeginnerGuide")!=null){
				WindowManager.closeWindow("WindowBeginnerGuide",true);
				beginGuide=null;
		}
	}

	private void isOpenRunFuncionGuide(){

		// While a guide runs, no other guide can start.
		if (isStart || Player.self == null)
			return;
		// The guides start from the city's buildings.
		if (SceneManager.instance.getScene() == null || !SceneManager.instance.compareScene("SceneCity"))
			return;
		// A guide whose bit is set (Player.setState: 1 angel, 2 rune, 4 camp) is done.
		if (Player.self.getLevel() >= TAVERN_LIMIT && Player.self.getState(1)) {
			// The tavern guide is tried first, then rune (level 30), then camp (level 20). For
			// example, a level-25 player whose tavern check fails and whose camp check passes gets
			// the camp guide. A level-30 player who qualifies for both rune and camp gets rune
			// first.
			openLimit = TAVERN_LIMIT;
			tavernGuide = new TavernFactory().createFunctionGuide() as TavernGuide;
			// Each guide starts at step 0 with descs.Length steps. So every per-step array of that
			// guide needs at least descs.Length entries.
			tavernGuide.CreateGuide(openLimit, 0, TavernGuide.descs.Length, openBeginGuide());
			isStartTavernGuide = true;
		} else if (Player.self.getLevel() >= MAGIC_RUNE && Player.self.getState(2)) {
			openLimit = MAGIC_RUNE;
			runeGuide = new RuneFactory().createFunctionGuide() as RuneGuide;
			runeGuide.CreateGuide(openLimit, 0, RuneGuide.descs.Length, openBeginGuide());
			isStartRuneGuide = true;
		} else if (Player.self.getLevel() >= POWCAMP_LIMIT && Player.self.getState(4)) {
			openLimit = POWCAMP_LIMIT;
			powcampGuide = new PowCampFactory().createFunctionGuide() as PowCampGuide;
			powcampGuide.CreateGuide(openLimit, 0, PowCampGuide.descs.Length, openBeginGuide());
			isStartPowCampGuide = true;
		} else {
			return;
		}
		isStart = true;
		// Setting isNext here means the same Update shows step 0.
		isNext = true;
	}

	/// <summary>
	/// The guides show their steps in the beginner guide's window; its frame waits off screen for
	/// the first step.
	/// </summary>
	private GameObject openBeginGuide(){
		beginGuide = WindowManager.openWindow("WindowBeginnerGuide") as WindowBeginnerGuide;
		SetBeginMainFrame();
		return beginGuide.selectAreaGameObject;
	}

	/// <summary>
	/// Shows the running guide's next step; past its last step the guide ends (the tavern guide
	/// ends when the army is opened, WindowUI).
	/// </summary>
	private void nextStep(){
		if (isStartTavernGuide) {
			showStep(tavernGuide, null, TavernGuide.descs, TavernGuide.manFramePositions, TavernGuide.arrowPositions, TavernGuide.selectAreaSOPs, TavernGuide.scaleXs, TavernGuide.scaleYs);
		} else if (isStartAngleGuide) {
			// The angel guide is created on its first step and reuses the beginner window that the
			// tavern guide opened, so beginGuide must still be open. It inherits the tavern's
			// openLimit.
			if (angleGuide == null) {
				angleGuide = new AngleFactory().createFunctionGuide() as AngleGuide;
				angleGuide.CreateGuide(openLimit, 0, AngleGuide.descs.Length, beginGuide.selectAreaGameObject);
			}
			showStep(angleGuide, SetAngleGuideEnd, AngleGuide.descs, AngleGuide.manFramePositions, AngleGuide.arrowPositions, AngleGuide.selectAreaSOPs, AngleGuide.scaleXs, AngleGuide.scaleYs);
		} else if (isStartRuneGuide) {
			showStep(runeGuide, SetRuneGuideEnd, RuneGuide.descs, RuneGuide.manFramePositions, RuneGuide.arrowPositions, RuneGuide.selectAreaSOPs, RuneGuide.scaleXs, RuneGuide.scaleYs);
		} else if (isStartPowCampGuide) {
			showStep(powcampGuide, SetPowCampGuideEnd, PowCampGuide.descs, PowCampGuide.manFramePositions, PowCampGuide.arrowPositions, PowCampGuide.selectAreaSOPs, PowCampGuide.scaleXs, PowCampGuide.scaleYs);
		}
	}

	/// <summary>
	/// Shows the guide's step; a guide with an end (all but the tavern's) past its last step ends.
	/// </summary>
	private void showStep(FunctionGuide guide, System.Action end, string[] descs, int[] frames, int[] arrows, int[] areas, float[] xs, float[] ys){
		// For example, with three steps, steps 0, 1 and 2 are shown and the counter reaches 3. The
		// next request then runs end and closes the window. The tavern guide has no end, so at 3
		// it just returns.
		if (end != null && guide.isEnd()) {
			end();
			CloseBeginGuide();
			return;
		}
		int step = guide.guideStep;
		if (step >= guide.guideTotle) {
			return;
		}
		// The window shows step step before SetTransform moves the object and advances the
		// counter, so the text and the position belong to the same step.
		beginGuide.SetGuideWindow(Translator.trans(descs[step]), frames[step], arrows[step], areas[step], false);
		guide.SetTransform(beginGuide.mainParents.gameObject, xs[step], ys[step], false);
	}

	/// <summary>
	/// Setting this to true requests one step. Update consumes it on its next run.
	/// </summary>
	public bool IsNext {
		get {
			return isNext;
		}
		set {
			isNext = value;
		}
	}
}
