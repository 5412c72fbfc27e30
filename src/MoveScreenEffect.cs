/*
 * Plays a staggered slide-in of screen items when this object is enabled, and a matching slide-out
 * on request. On enable, setFirstPosition records each item's local position and parks the item
 * offscreen, then move() tweens it back with iTween. A large collider made in OnEnable stays until
 * the tween of the item at the highest index finishes. DestroyScreen runs moveback, which sends
 * items offscreen again and doubles Time.timeScale; findMaxTimePlay picks the list whose first
 * item fires setFinish, which resets the scale and raises onFinish. The recorded position lists
 * are shared by every phase and match the item lists by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// destroyLockScreen and setFinish are reached by name through iTween's "oncomplete", with
/// "oncompletetarget" set to this object, so renaming either one silently breaks the callbacks.
/// </summary>
public class MoveScreenEffect : MonoBehaviour {
	/// <summary>
	/// Cleared by OnEnable and setFirstPosition, and set to true only by setFinish once the exit
	/// started by DestroyScreen has ended.
	/// </summary>
	[HideInInspector]
	public bool onFinish ;
	/// <summary>
	/// Holds the big collider built in OnEnable; it lives until destroyLockScreen runs at the end
	/// of the entry.
	/// </summary>
	private GameObject lockScreen;
	/// <summary>
	/// Largest item count over all six lists; in move() the item at index max-1 is the one whose
	/// tween ends the entry.
	/// </summary>
	private int max;
	/// <summary>
	/// Set to true when the entry lock is removed; nothing in this class sets it back to false.
	/// </summary>
	public bool EndMove;
	/// <summary>
	/// Latest exit end time found by findMaxTimePlay, in seconds before time scaling.
	/// </summary>
	private float timePlay;

	/// <summary>
	/// Stagger in seconds: entry item i waits (i+1)*delay, and exit item i waits (count-i+1)*delay,
	/// so item 0 enters first and leaves last.
	/// </summary>
	public float delay= 0.1f;
	public float timeRun = 1.0f;
	/// <summary>
	/// Items here start at local y=rangeMoveY and slide down to their recorded spot; each list's
	/// hidden ease type is used only by move(), as the exit always uses easeOutCubic.
	/// </summary>
	public List<GameObject> ListObjectMoveDown = new List<GameObject>();
	[HideInInspector]
	public iTween.EaseType moveDownType = iTween.EaseType.easeOutCubic;
	public List<GameObject> ListObjectMoveUp = new List<GameObject>();
	[HideInInspector]
	public iTween.EaseType moveUpType = iTween.EaseType.easeOutCubic;
	public List<GameObject> ListObjectMoveLeftTop = new List<GameObject>();
	[HideInInspector]
	public iTween.EaseType moveLeftTopType = iTween.EaseType.easeOutCubic;
	public List<GameObject> ListObjectMoveLeftBottom = new List<GameObject>();
	[HideInInspector]
	public iTween.EaseType moveLeftBottomType = iTween.EaseType.easeOutCubic;
	public List<GameObject> ListObjectMoveRightTop = new List<GameObject>();
	[HideInInspector]
	public iTween.EaseType moveRightTopType = iTween.EaseType.easeOutCubic;
	public List<GameObject> ListObjectMoveRightBottom = new List<GameObject>();
	[HideInInspector]
	public iTween.EaseType moveRightBottomType = iTween.EaseType.easeOutCubic;

	/// <summary>
	/// Resting local positions recorded by setFirstPosition, index-matched to the item lists of the
	/// same direction.
	/// </summary>
	List<Vector3> listPositionDown = new List<Vector3>();
	List<Vector3> listPositionUp = new List<Vector3>();
	List<Vector3> listPositionLeftTop = new List<Vector3>();
	List<Vector3> listPositionLeftBottom = new List<Vector3>();
	List<Vector3> listPositionRightTop = new List<Vector3>();
	List<Vector3> listPositionRightBottom = new List<Vector3>();

	/// <summary>
	/// Offscreen offsets in local units: the entry starts from these coordinates and the exit
	/// returns to them.
	/// </summary>
	float rangeMoveX=640;
	float rangeMoveY=960;
	
	void Awake () {
	}
	
	void Start () {
	
	}
	
	void Update () {
	}

	void OnEnable(){
		// Items first go back to the resting spots an earlier enable recorded, so a screen shown
		// again after its exit or mid-entry does not record where they stopped.
		for(int i=0; i<listPositionDown.Count ; i++){ ListObjectMoveDown[i].transform.localPosition = listPositionDown[i]; }
		for(int i=0; i<listPositionUp.Count ; i++){ ListObjectMoveUp[i].transform.localPosition = listPositionUp[i]; }
		for(int i=0; i<listPositionLeftTop.Count ; i++){ ListObjectMoveLeftTop[i].transform.localPosition = listPositionLeftTop[i]; }
		for(int i=0; i<listPositionLeftBottom.Count ; i++){ ListObjectMoveLeftBottom[i].transform.localPosition = listPositionLeftBottom[i]; }
		for(int i=0; i<listPositionRightTop.Count ; i++){ ListObjectMoveRightTop[i].transform.localPosition = listPositionRightTop[i]; }
		for(int i=0; i<listPositionRightBottom.Count ; i++){ ListObjectMoveRightBottom[i].transform.localPosition = listPositionRightBottom[i]; }
		// Runs after the restore so the recorded spots are the real ones, and before move(), which
		// reads them as tween targets.
		setFirstPosition();
		
		// Example: Down has 3 items, Up has 2, the rest are empty, so max is 3 and only Down item
		// 2 can end the entry. If every list is empty, max is 0, no index matches, and move()
		// never removes the collider.
		max = ListObjectMoveDown.Count;
		if (max < ListObjectMoveUp.Count) {
			max = ListObjectMoveUp.Count;
		}
		if (max < ListObjectMoveLeftTop.Count) {
			max = ListObjectMoveLeftTop.Count;
		}
		if (max < ListObjectMoveRightTop.Count) {
			max = ListObjectMoveRightTop.Count;
		}
		if (max < ListObjectMoveRightBottom.Count) {
			max = ListObjectMoveRightBottom.Count;
		}
		if (max < ListObjectMoveLeftBottom.Count) {
			max = ListObjectMoveLeftBottom.Count;
		}
		
		// A lock left from an earlier enable is destroyed first, so there is only one at a time.
		if (lockScreen != null) { Destroy(lockScreen); }
		lockScreen = new GameObject();
		BoxCollider box = lockScreen.AddComponent("BoxCollider") as BoxCollider;
		box.size = new Vector3(2000f, 2000f, 1f);
		lockScreen.transform.parent = gameObject.transform;
		// The collider is 2000 by 2000 units and sits at world z=5, not a local position, under
		// this object.
		lockScreen.transform.position = new Vector3(0, 0, 5);
		
		onFinish = false;
		move();
	}
  
	/// <summary>
	/// Stands in for the iTween callback when the timed item is inactive and gets no tween; the
	/// wait equals that item's delay plus run time.
	/// </summary>
	IEnumerator waittocall(float time)
    {
        yield return new WaitForSeconds(time);
   		destroyLockScreen();
    }
	
	/// <summary>
	/// Treats whatever positions the items have right now as their resting spots, so calling it
	/// while items are offscreen records offscreen spots. Down and Up keep x and z, and the side
	/// lists keep y and z.
	/// </summary>
	public void setFirstPosition(){
		
		onFinish = false;
		
		listPositionDown.Clear();
		listPositionUp.Clear();
		listPositionLeftTop.Clear();
		listPositionLeftBottom.Clear();
		listPositionRightTop.Clear();
		listPositionRightBottom.Clear();
		
		if(ListObjectMoveDown != null && ListObjectMoveDown.Count>0){
			for(int i=0; i<ListObjectMoveDown.Count ; i++){
				Vector3 pos = ListObjectMoveDown[i].transform.localPosition;
				listPositionDown.Add(pos);	
				
				ListObjectMoveDown[i].transform.localPosition = new Vector3(pos.x,rangeMoveY,pos.z);
			}
		}
		if(ListObjectMoveUp != null && ListObjectMoveUp.Count>0){
			for(int i=0; i<ListObjectMoveUp.Count ; i++){
				Vector3 pos = ListObjectMoveUp[i].transform.localPosition;
				listPositionUp.Add(pos);	
				
				ListObjectMoveUp[i].transform.localPosition = new Vector3(pos.x,-rangeMoveY,pos.z);
			}
		}
		if(ListObjectMoveLeftTop != null && ListObjectMoveLeftTop.Count>0){
			for(int i=0; i<ListObjectMoveLeftTop.Count ; i++){
				Vector3 pos = ListObjectMoveLeftTop[i].transform.localPosition;
				listPositionLeftTop.Add(pos);
				
				// Left-side lists start at x=rangeMoveX (640) and right-side lists at
				// x=-rangeMoveX, whatever their recorded x was.
				ListObjectMoveLeftTop[i].transform.localPosition = new Vector3(rangeMoveX,pos.y,pos.z);
			}
		}
		if(ListObjectMoveLeftBottom != null && ListObjectMoveLeftBottom.Count>0){
			for(int i=0; i<ListObjectMoveLeftBottom.Count ; i++){
				Vector3 pos = ListObjectMoveLeftBottom[i].transform.localPosition;
				listPositionLeftBottom.Add(pos);
				
				ListObjectMoveLeftBottom[i].transform.localPosition = new Vector3(rangeMoveX,pos.y,pos.z);
			}
		}
		if(ListObjectMoveRightTop != null && ListObjectMoveRightTop.Count>0){
			for(int i=0; i<ListObjectMoveRightTop.Count ; i++){
				Vector3 pos = ListObjectMoveRightTop[i].transform.localPosition;
				listPositionRightTop.Add(pos);
				
				ListObjectMoveRightTop[i].transform.localPosition = new Vector3(-rangeMoveX,pos.y,pos.z);
			}
		}
		if(ListObjectMoveRightBottom != null && ListObjectMoveRightBottom.Count>0){
			for(int i=0; i<ListObjectMoveRightBottom.Count ; i++){
				Vector3 pos = ListObjectMoveRightBottom[i].transform.localPosition;
				listPositionRightBottom.Add(pos);
				
				ListObjectMoveRightBottom[i].transform.localPosition = new Vector3(-rangeMoveX,pos.y,pos.z);
			}
		}
	}
	
	/// <summary>
	/// Inactive items get no tween and stay where setFirstPosition parked them. Each list is walked
	/// by its own count, but only an index equal to max-1 carries the unlock callback.
	/// </summary>
	void move(){
		if(ListObjectMoveDown != null && ListObjectMoveDown.Count>0){
			for(int i=0; i<ListObjectMoveDown.Count ; i++){ 
				// Only lists whose count equals max reach this index; when several do, each of
				// them schedules an unlock.
				if(i == max-1){
					if((ListObjectMoveDown[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveDown[i], iTween.Hash("position",listPositionDown[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "oncomplete", "destroyLockScreen", "oncompletetarget", gameObject , "easeType", moveDownType));						
					}else{
						// With timeRun 1.0 and delay 0.1 at i=2, the unlock fires after 1.0+0.3 =
						// 1.3 seconds, when the tween would have ended.
						StartCoroutine(waittocall(timeRun+(i+1)*delay));
					}
				}else{
					if((ListObjectMoveDown[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveDown[i], iTween.Hash("position",listPositionDown[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "easeType", moveDownType));
					}
				}
			}  
		}
		
		if(ListObjectMoveUp != null && ListObjectMoveUp.Count>0){
			for(int i=0; i<ListObjectMoveUp.Count ; i++){
				if(i == max-1){
					if((ListObjectMoveUp[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveUp[i], iTween.Hash("position",listPositionUp[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "oncomplete", "destroyLockScreen", "oncompletetarget", gameObject , "easeType", moveUpType));						
					}else{
						StartCoroutine(waittocall(timeRun+(i+1)*delay));
					}
				}else{
					if((ListObjectMoveUp[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveUp[i], iTween.Hash("position",listPositionUp[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "easeType", moveUpType));
					}
				}
			}  
		}

		if(ListObjectMoveLeftTop != null && ListObjectMoveLeftTop.Count>0){ 
			for(int i=0; i<ListObjectMoveLeftTop.Count ; i++){
				if(i == max-1) {
					if((ListObjectMoveLeftTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveLeftTop[i], iTween.Hash("position",listPositionLeftTop[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "oncomplete", "destroyLockScreen", "oncompletetarget", gameObject , "easeType", moveLeftTopType));						
					}else{
						StartCoroutine(waittocall(timeRun+(i+1)*delay));
					}
				}else{
					if((ListObjectMoveLeftTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveLeftTop[i], iTween.Hash("position",listPositionLeftTop[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "easeType", moveLeftTopType));
					}
				}
			}  
		}
		if(ListObjectMoveLeftBottom != null && ListObjectMoveLeftBottom.Count>0){ 
			for(int i=0; i<ListObjectMoveLeftBottom.Count ; i++){
				if(i == max-1) {
					if((ListObjectMoveLeftBottom[i].activeSelf)){
						// LeftBottom items use a fixed 1.5-second tween with no delay rather than
						// timeRun and the stagger.
						iTween.MoveTo(ListObjectMoveLeftBottom[i], iTween.Hash("position",listPositionLeftBottom[i], "time",1.5f, "islocal",true , "oncomplete", "destroyLockScreen", "oncompletetarget", gameObject , "easeType", moveLeftBottomType));
					}else{
						StartCoroutine(waittocall(timeRun+(i+1)*delay));
					}
				}else{
					if((ListObjectMoveLeftBottom[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveLeftBottom[i], iTween.Hash("position",listPositionLeftBottom[i], "time",1.5f, "islocal",true , "easeType", moveLeftBottomType));
					}
				}
			}  
		}
		if(ListObjectMoveRightTop != null && ListObjectMoveRightTop.Count>0){ 
			for(int i=0; i<ListObjectMoveRightTop.Count ; i++){ 
				if(i == max-1){
					if((ListObjectMoveRightTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightTop[i], iTween.Hash("position",listPositionRightTop[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "oncomplete", "destroyLockScreen", "oncompletetarget", gameObject , "easeType", moveRightTopType));
					}else{
						StartCoroutine(waittocall(timeRun+(i+1)*delay));
					}
				}else{
					if((ListObjectMoveRightTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightTop[i], iTween.Hash("position",listPositionRightTop[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "easeType", moveRightTopType));
					}
				}
			}  
		}
		if(ListObjectMoveRightBottom != null && ListObjectMoveRightBottom.Count>0){ 
			for(int i=0; i<ListObjectMoveRightBottom.Count ; i++){ 
				if(i == max-1){
					if((ListObjectMoveRightBottom[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightBottom[i], iTween.Hash("position",listPositionRightBottom[i], "time",timeRun, "delay",(i+1)*delay, "islocal",true , "oncomplete", "destroyLockScreen", "oncompletetarget", gameObject , "easeType", moveRightBottomType));
					}else{
						StartCoroutine(waittocall(timeRun+(i+1)*delay));
					} 
				}else{
					if((ListObjectMoveRightBottom[i].activeSelf)){
						// RightBottom items below the last index are tweened with no delay, so
						// they all start at once.
						iTween.MoveTo(ListObjectMoveRightBottom[i],	iTween.Hash("position",listPositionRightBottom[i], "time",timeRun , "islocal",true , "easeType", moveRightBottomType));
					}
				}
			}  
		}
	}
	
	/// <summary>
	/// Reached through the iTween callback or through waittocall.
	/// </summary>
	void destroyLockScreen() {
		if (lockScreen != null) { Destroy(lockScreen);}
		
		EndMove = true;
	}

	/// <summary>
	/// Public entry point for the exit; the caller polls onFinish to learn when it is over.
	/// </summary>
	public void DestroyScreen(){
		moveback();
	}
	
	/// <summary>
	/// Each item moves only on its direction's axis ("x" or "y") back to the offscreen coordinate,
	/// and other axes keep their current values. Only item 0 of the list named by findMaxTimePlay
	/// reports the end, through setFinish.
	/// </summary>
	void moveback(){
		int longestList = findMaxTimePlay();
		
		if(ListObjectMoveDown != null && ListObjectMoveDown.Count>0){ 
			int maxDown = ListObjectMoveDown.Count;
			// Reverse walk: the highest index gets the shortest wait, 2*delay, and item 0 waits
			// (count+1)*delay.
			for(int i=(ListObjectMoveDown.Count-1); i>= 0  ; i--){
				if(i==0 && longestList == 1){
					// Time.timeScale is game-wide, so every tween and WaitForSeconds in this exit
					// runs at double speed until setFinish sets it back to 1.
					Time.timeScale = 2;
					if((ListObjectMoveDown[i].activeSelf)){
					}else{
						// In the Down and LeftTop lists the callback tween is issued whatever the
						// item's active state; an inactive item also starts the timed fallback.
						StartCoroutine(callSetfinish(timeRun+(maxDown-i+1)*delay));
					}
					iTween.MoveTo(ListObjectMoveDown[i],
					iTween.Hash("y",rangeMoveY, "time",timeRun , "delay",(maxDown-i+1)*delay, "islocal",true , "oncomplete", "setFinish", "oncompletetarget", gameObject , "easeType", iTween.EaseType.easeOutCubic));
					}else{
					iTween.MoveTo(ListObjectMoveDown[i],
					iTween.Hash("y",rangeMoveY, "time",timeRun , "delay",(maxDown-i+1)*delay, "islocal",true , "easeType", iTween.EaseType.easeOutCubic));
				}
			}     
		}
		if(ListObjectMoveUp != null && ListObjectMoveUp.Count>0){ 
			int maxUp = ListObjectMoveUp.Count;
			for(int i=(ListObjectMoveUp.Count-1); i>= 0  ; i--){
				if(i==0 && longestList == 2){
					Time.timeScale = 2;
					if((ListObjectMoveUp[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveUp[i],
						iTween.Hash("y",-rangeMoveY, "time",timeRun , "delay",(maxUp-i+1)*delay, "islocal",true , "oncomplete", "setFinish", "oncompletetarget", gameObject , "easeType", iTween.EaseType.easeOutCubic));
					}else{
						StartCoroutine(callSetfinish(timeRun+(maxUp-i+1)*delay));
					}
				}else{
					if((ListObjectMoveUp[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveUp[i],
						iTween.Hash("y",-rangeMoveY, "time",timeRun , "delay",(maxUp-i+1)*delay, "islocal",true , "easeType", iTween.EaseType.easeOutCubic));
					}
				}
			}  
		}
		if(ListObjectMoveLeftTop != null && ListObjectMoveLeftTop.Count>0){ 
			int maxLT = ListObjectMoveLeftTop.Count;
			for(int i=(ListObjectMoveLeftTop.Count-1); i>= 0  ; i--){
				if(i==0 && longestList == 3){
					Time.timeScale = 2;
					if((ListObjectMoveLeftTop[i].activeSelf)){
					}else{
						StartCoroutine(callSetfinish(timeRun+(maxLT-i+1)*delay));
					}
					iTween.MoveTo(ListObjectMoveLeftTop[i],
					iTween.Hash("x",rangeMoveX, "time",timeRun , "delay",(maxLT-i+1)*delay, "islocal",true , "oncomplete", "setFinish", "oncompletetarget", gameObject , "easeType", iTween.EaseType.easeOutCubic));
				}else{
					if((ListObjectMoveLeftTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveLeftTop[i],
						iTween.Hash("x",rangeMoveX, "time",timeRun , "delay",(maxLT-i+1)*delay, "islocal",true , "easeType", iTween.EaseType.easeOutCubic));
					}
				}
			}  
		}
		if(ListObjectMoveLeftBottom != null && ListObjectMoveLeftBottom.Count>0){ 
			int maxLB = ListObjectMoveLeftBottom.Count;
			for(int i=(ListObjectMoveLeftBottom.Count-1); i>= 0  ; i--){
				if(i==0 && longestList == 4){
					Time.timeScale = 2;
					if((ListObjectMoveLeftBottom[i].activeSelf)){
						// LeftBottom and RightBottom exit tweens have no delay, matching
						// findMaxTimePlay, which counts them as ending at timeRun.
						iTween.MoveTo(ListObjectMoveLeftBottom[i],
						iTween.Hash("x",rangeMoveX, "time",timeRun , "islocal",true , "oncomplete", "setFinish", "oncompletetarget", gameObject , "easeType", iTween.EaseType.easeOutCubic));
					}else{
						StartCoroutine(callSetfinish(timeRun+(maxLB-i+1)*delay));
					}
				}else{
					if((ListObjectMoveLeftBottom[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveLeftBottom[i],
						iTween.Hash("x",rangeMoveX, "time",timeRun , "islocal",true , "easeType", iTween.EaseType.easeOutCubic));
					}
				}
			}  
		}
		if(ListObjectMoveRightTop != null && ListObjectMoveRightTop.Count>0){ 
			int maxRT = ListObjectMoveRightTop.Count;
			for(int i=(ListObjectMoveRightTop.Count-1); i>= 0  ; i--){
				if(i==0 && longestList == 5){
					Time.timeScale = 2;
					if((ListObjectMoveRightTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightTop[i],
						iTween.Hash("x",-rangeMoveX, "time",timeRun , "delay",(maxRT-i+1)*delay, "islocal",true , "oncomplete", "setFinish", "oncompletetarget", gameObject , "easeType", iTween.EaseType.easeOutCubic));
					}else{
						StartCoroutine(callSetfinish(timeRun+(maxRT-i+1)*delay));
					}
				}else{
					if((ListObjectMoveRightTop[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightTop[i],
						iTween.Hash("x",-rangeMoveX, "time",timeRun , "delay",(maxRT-i+1)*delay, "islocal",true , "easeType", iTween.EaseType.easeOutCubic));
					}
				}
			}  
		}
		if(ListObjectMoveRightBottom != null && ListObjectMoveRightBottom.Count>0){ 
			int maxRB = ListObjectMoveRightBottom.Count;
			for(int i=(ListObjectMoveRightBottom.Count-1); i>= 0  ; i--){
				if(i==0 && longestList == 6){
					Time.timeScale = 2;
					if((ListObjectMoveRightBottom[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightBottom[i],
						iTween.Hash("x",-rangeMoveX, "time",timeRun , "islocal",true , "oncomplete", "setFinish", "oncompletetarget", gameObject , "easeType", iTween.EaseType.easeOutCubic)); 
					}else{
						StartCoroutine(callSetfinish(timeRun+(maxRB-i+1)*delay));
					}
				}else{
					if((ListObjectMoveRightBottom[i].activeSelf)){
						iTween.MoveTo(ListObjectMoveRightBottom[i],
						iTween.Hash("x",-rangeMoveX, "time",timeRun , "islocal",true , "easeType", iTween.EaseType.easeOutCubic)); 
					}
				}
			}  
		}
	}
	
	/// <summary>
	/// Same fallback as waittocall, but for the exit; its wait is scaled by the doubled time scale.
	/// </summary>
	IEnumerator callSetfinish(float time)
    {
        yield return new WaitForSeconds(time);
   		setFinish();
    }
	
	/// <summary>
	/// Puts game speed back to normal before flagging the exit done.
	/// </summary>
	void setFinish(){
		Time.timeScale = 1;
		onFinish = true;
	}

	/// <summary>
	/// Returns the code of the list whose exit ends latest: 1 Down, 2 Up, 3 LeftTop, 4 LeftBottom,
	/// 5 RightTop, 6 RightBottom. The strict greater-than keeps the earlier list on ties.
	/// </summary>
	private int findMaxTimePlay(){
		int result = 0;
		timePlay = 0;
		if(ListObjectMoveDown != null && ListObjectMoveDown.Count>0){ 
			int maxDown = ListObjectMoveDown.Count;
			for(int i=(ListObjectMoveDown.Count-1); i>= 0  ; i--){
				// The largest value is at i=0, timeRun+(count+1)*delay. Example with timeRun 1.0
				// and delay 0.1: Down with 3 items ends at 1.4 and Up with 4 items at 1.5, so Up
				// (2) wins.
				if(timeRun+(maxDown-i+1)*delay>timePlay){
					timePlay = timeRun+(maxDown-i+1)*delay;
					result = 1;
				}
			}     
		}
		if(ListObjectMoveUp != null && ListObjectMoveUp.Count>0){ 
			int maxUp = ListObjectMoveUp.Count;
			for(int i=(ListObjectMoveUp.Count-1); i>= 0  ; i--){
				if(timeRun+(maxUp-i+1)*delay>timePlay){
					timePlay = timeRun+(maxUp-i+1)*delay;
					result = 2;
				}
			}  
		}
		if(ListObjectMoveLeftTop != null && ListObjectMoveLeftTop.Count>0){ 
			int maxLT = ListObjectMoveLeftTop.Count;
			for(int i=(ListObjectMoveLeftTop.Count-1); i>= 0  ; i--){
				if(timeRun+(maxLT-i+1)*delay>timePlay){
					timePlay = timeRun+(maxLT-i+1)*delay;
					result = 3;
				}
			}  
		}
		if(ListObjectMoveLeftBottom != null && ListObjectMoveLeftBottom.Count>0){ 
			for(int i=(ListObjectMoveLeftBottom.Count-1); i>= 0  ; i--){
				// The value does not depend on i. With a positive delay these lists win only when
				// every staggered list before them is empty, and a staggered list after them beats
				// them.
				if(timeRun>timePlay){
					timePlay = timeRun;
					result = 4;
				}
			}  
		}
		if(ListObjectMoveRightTop != null && ListObjectMoveRightTop.Count>0){ 
			int maxRT = ListObjectMoveRightTop.Count;
			for(int i=(ListObjectMoveRightTop.Count-1); i>= 0  ; i--){
				if(timeRun+(maxRT-i+1)*delay>timePlay){
					timePlay = timeRun+(maxRT-i+1)*delay;
					result = 5;
				}
			}  
		}
		if(ListObjectMoveRightBottom != null && ListObjectMoveRightBottom.Count>0){ 
			for(int i=(ListObjectMoveRightBottom.Count-1); i>= 0  ; i--){
				if(timeRun>timePlay){
					timePlay = timeRun;
					result = 6;
				}
			}  
		}
		// Returns 0 when all lists are empty; then moveback matches no list, setFinish is never
		// called, and onFinish stays false.
		return result;
	}
}
