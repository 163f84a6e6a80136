/*
 * Runs the game's level-map and in-level tutorials. It keeps one TutorialInfo record per
 * EnumTutorialType ID, and InitTutorial binds each record to a Show/Disable method pair. The Show
 * methods raise chosen sprites and canvases above a black mask, point a hand or arrow at them and
 * place a caption. LevelManager events start tutorials by level number through ShowTutorial, which
 * only marks a record SHOWING and sets currentTutorialID. Mask clicks go through OnClickMask to
 * EndTutorial, which moves SHOWING records to COMPLETE. On level 1 the combination from
 * TipsManager is kept in items, sorted by distance and exposed as a closed path by
 * GetItemsPositions; several Show methods pause the game through Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using miretor;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour 
{
	public const string MaskObjectName = "BlackLayer";
	
	/// <summary>
	/// Awake assigns this with no check, so if two managers ever exist, the one whose Awake ran
	/// last is the one every caller reaches.
	/// </summary>
	public static TutorialManager Instance;

	/// <summary>
	/// Combination shown by the level-1 how-to-play step; WaitForCombine replaces this reference
	/// with TipsManager's list and sorts it in place, and ChangeLayerNum(int) and the HowToPlay
	/// show/hide methods act on it.
	/// </summary>
	public List<Item> items = new List<Item>();
	/// <summary>
	/// Stored by reference in SetTipItems; GetItemsPositions reads it instead of items while
	/// currentTutorialID is ItemStripped, and the UseBombItem methods raise, lower and toggle
	/// clicking on these items.
	/// </summary>
	private List<Item> tipItems = new List<Item>();
	// items[0] as it was before the sort, which moves items in place.
	private Component sortSource_;
	public GameObject tutorial;
	public GameObject text;
	public GameObject canvas;
	/// <summary>
	/// Awake overwrites this with the "Tip" child of canvas, so an inspector value here is replaced
	/// at start-up.
	/// </summary>
	public GameObject tip;
	[HideInInspector]
	public bool isTutorial;

	//HowToPlayTutorial 示范
	//UseStrippedTutorial 使用特效果
	public int currentTutorialID=0;

	public Action<Vector3> ClickLevelTutorial;
	public Action<Vector3> OpenLevelTutorial;
	/// <summary>
	/// Both actions are null-checked before use, so subscribers are optional; HowToPlayTutorial
	/// fires after the combination items are raised, UseStrippedTutorial after the tip items are
	/// raised.
	/// </summary>
	public Action HowToPlayTutorial;
	public Action UseStrippedTutorial;

	[HideInInspector]
	public bool isAllPass {
		// IsShowTutorial returns true as shown, so this property reads false.
		get {
			// 检查引导是否都已经展示完成。
			return !IsShowTutorial();
		}
	}
	
	
	/// <summary>
	/// Written true by InitData and not read anywhere else in this class.
	/// </summary>
	private bool inited = false;
	/// <summary>
	/// Makes DisableTutorial's layer reset and hide happen at most once per manager.
	/// </summary>
	private bool showed = false;
	private GameObject blackLayer;
	private HandTutorial hand_;
	private ArrowTutorial arrow_;
	/// <summary>
	/// Filled once by InitData with IDs 1 through 13 at indices 0 through 12; GetTutorialInfo and
	/// GetShowingTutorial walk it linearly.
	/// </summary>
	private List<TutorialInfo> tutorialInfos = new List<TutorialInfo>();
	

	/// <summary>
	/// InitData must run here, before anything calls GetTutorialInfo; Unity calls Awake before
	/// OnEnable, so the LevelManager events hooked there only arrive after the records exist.
	/// </summary>
	void Awake () {
		Instance = this;
		//初始化数据
		InitData();

		// These child paths must exist under this object; a missing child makes Find return null
		// and the following member access throws, stopping the rest of Awake, including the event
		// subscriptions.
		blackLayer = transform.Find("Tutorial/BlackLayer").gameObject;
		hand_ = transform.Find("Tutorial/Hand").GetComponent<HandTutorial>();
		arrow_ = transform.Find("Tutorial/Arrow").GetComponent<ArrowTutorial>();
		tip = canvas.transform.Find("Tip").gameObject;

		//消除动画播放完毕
		SEventSystem.Instance.Subscribe("on_destroy_items", OnDestroyItems);
		// OnDestroyItems moves the level-1 steps forward after a clear, while OnItemsFallingDown
		// has an empty body.
		SEventSystem.Instance.Subscribe("on_fallingdown", OnItemsFallingDown);

	}

	/// <summary>
	/// Hooks the static LevelManager events; the matching removal in OnDisable keeps those static
	/// delegates from calling into a disabled or destroyed manager.
	/// </summary>
	private void OnEnable()
	{
		LevelManager.OnLevelLoaded += CheckNewTarget;
		LevelManager.OnPreparePlay += CheckShowTutorial;
		LevelManager.OnCompleteInitBomb += CheckItemBomb;
	}

	private void OnDisable()
	{
		LevelManager.OnLevelLoaded -= CheckNewTarget;
		LevelManager.OnPreparePlay -= CheckShowTutorial;
		LevelManager.OnCompleteInitBomb -= CheckItemBomb;
	}

	/// <summary>
	/// Leaving mid how-to-play resets the map steps and HowToPlay together, so the next run starts
	/// from LevelSelect again. Once HowToPlay is complete, nothing is reset here.
	/// </summary>
	private void OnDestroy()
	{
		//玩家引导中退出游戏，将重置引导状态
		if (!GetTutorialInfo((int)EnumTutorialType.HowToPlay).IsComplete())
		{
			GetTutorialInfo((int)EnumTutorialType.LevelSelect).Reset();
			GetTutorialInfo((int)EnumTutorialType.OpenLevel).Reset();
			GetTutorialInfo((int)EnumTutorialType.HowToPlay).Reset();
		}
	}

	void Update()
	{
		// The P key asks for the bomb-timer step, but ShowTutorial still ignores it unless the
		// current level is 33 and the step is incomplete.
		if (Input.GetKeyDown(KeyCode.P)) {
			ShowTutorial(EnumTutorialType.ItemBombTimer);
		}

		//重置引导点
		if (Input.GetKeyDown(KeyCode.R)) {
			// The R key resets every record at index 4 or higher; given InitData's ordering, that
			// means IDs 5 through 13, while the first four records keep their state.
			for(int i = 0; i < tutorialInfos.Count; i++){
				if (i >= 4) {
					tutorialInfos[i].Reset();
				}
			}
		}

		if(Input.GetKeyDown(KeyCode.A)){
			// The A key refills lives through InitScript.
			InitScript.Instance.RestoreLifes();
		}
	}

	/// <summary>
	/// Re-enables the LevelManager canvas raycaster on every call. The sorting reset and hide run
	/// only the first time, and only on level 1 or below.
	/// </summary>
	private void DisableTutorial() {
		LevelManager.Instance.SetCanvasRaycasterActive(true);
		if (showed == false && LevelManager.THIS.currentLevel <= 1) {
			ChangeLayerNum(0);
			tutorial.SetActive(false);
			showed = true;
		}
	}

	//新目标生成后初始化
	private void CheckNewTarget()
	{
		// Runs on OnLevelLoaded; the wait for a combination is started only on level 1 or below
		// while HowToPlay is incomplete.
		TutorialInfo how2PlayInfo = GetTutorialInfo((int)EnumTutorialType.HowToPlay);
		//为了保证包引导不出现
		if (LevelManager.THIS.currentLevel <= 1 && !how2PlayInfo.IsComplete()) {
			StartCoroutine(WaitForCombine());
		}
	}

	private void CheckItemBomb()
	{
		// Requested from OnCompleteInitBomb rather than OnPreparePlay; ShowBombsTutorial later
		// reads bombs[0], so at least one BOMB item must be on the board when it is shown.
		if (LevelManager.THIS.currentLevel == 33)
		{
			ShowTutorial(EnumTutorialType.ItemBombs);
		}
	}

	//还未使用
	private void ShowStarsTutorial()
	{
		text.GetComponent<Text>().text = "连接相同三个水果即可摧毁它们!";
		LevelManager.Instance.SetCanvasRaycasterActive(false);
		tutorial.SetActive(true);
		ChangeLayerNum(4);
		SetItemsSortLayer(items, LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
		isTutorial = true;
		if (HowToPlayTutorial != null)
			HowToPlayTutorial();

		// Marks the record named by currentTutorialID, not a fixed tutorial type, so the result
		// depends on which step ran last.
		GetTutorialInfo(currentTutorialID).state = EnumTutorialState.SHOWING;
	}

	//等待获取匹配的道具
	private IEnumerator WaitForCombine()
	{
		// Input through the LevelManager canvas is blocked only if no combination exists yet. It
		// is switched back on once one is found, so the player cannot act before the hint is
		// ready.
		if (TipsManager.THIS.GetCombine() == null) {
			LevelManager.Instance.SetCanvasRaycasterActive(false);
		}
		// WaitUntil polls once per frame. If GetCombine never returns a list, the coroutine never
		// resumes and the raycaster stays off.
		yield return new WaitUntil(() => {
			return TipsManager.THIS.GetCombine() != null;
		});
		LevelManager.Instance.preTutorial = false;

		// Clear empties the old list object itself, so any other holder of that same list also
		// sees it empty before the reference is replaced.
		items.Clear();
		
		// GetCombine is called again here, so items is whatever it returns now, not necessarily
		// the list the WaitUntil condition saw.
		items = TipsManager.THIS.GetCombine();
		if (items != null)
		{
			LevelManager.Instance.SetCanvasRaycasterActive(true);
		}
		if(items.Count == 0)
			yield break;

		sortSource_ = items[0];
		// Trace: with the source at (0,0) and the others at (1,0) and (3,0), the distances are 0,
		// 1 and 3, giving the order (3,0), (1,0), source. The original first item therefore ends
		// up last.
		items.Sort(SortByDistance);

		// ShowTutorial(Play) only marks the record and sets currentTutorialID; on level 1 the
		// OnDestroyItems handler later ends Play when currentTutorialID is HowToPlay.
		if(LevelManager.THIS.currentLevel <= 1)
			ShowTutorial(EnumTutorialType.Play);
	}

	//返回道具的坐标点
	public Vector3[] GetItemsPositions()
	{
		//加入HowTo引导获取的是ItemStripped道具
		List<Item> getItems = items;
		// Switches the source to tipItems only for the stripped-item step; every other ID reads
		// items.
		if (currentTutorialID == (int)EnumTutorialType.ItemStripped) {
			getItems = tipItems;
		}

		// One extra slot holds a copy of the first point, so the returned path closes back on its
		// start.
		Vector3[] positions = new Vector3[getItems.Count + 1];

		//回到起点闭合
		for (int i=0; i<getItems.Count; i++)
		{
			// Each point is the item's world position shifted by (+0.5, -0.5); an item at (2,3,0)
			// yields (2.5,2.5,0).
			positions[i] = getItems[i].transform.position + new Vector3(.5F, -.5F, 0F);
		}
		// With an empty list the array has length 1 and this copies the default entry onto itself,
		// so the result is a single Vector3.zero.
		positions[getItems.Count] = positions[0];
		
		return positions;
	}

	/// <summary>
	/// Comparator for List.Sort; it reads sortSource_, so WaitForCombine must set that field before
	/// sorting.
	/// </summary>
	private int SortByDistance(Item item1, Item item2)
	{
		//这里获取items[0]的位置信息
		Component sourceItem = sortSource_;
		
		//计算距离度
		float distance1 = Vector3.Distance (sourceItem.transform.position, item1.transform.position);
		float distance2 = Vector3.Distance (sourceItem.transform.position, item2.transform.position);
		// Comparing distance2 with distance1 orders farther items from the combination's first
		// item before nearer ones.
		var result = distance2.CompareTo (distance1);
		// Equal distances compare as 0, and List.Sort is not stable, so the relative order of
		// equidistant items is not fixed.
		if (result != 0) {
			return result;
		}
		
		return distance2.CompareTo (distance1);
	}

	//获取y轴的最大值
	public int FindMaxY(List<Item> list) {
		// Y is truncated toward zero before the +2, so y = 3.7 gives 5 and y = -0.5 gives 2; an
		// empty list returns Int32.MinValue.
		int max = Int32.MinValue;
		foreach(var i in list) {
			if((int)i.transform.position.y + 2 > max) {
				max = (int)i.transform.position.y + 2;
			}
		}
		return max;
	}

	//调整消除动画的顺序，不运行该段代码道具动画会被遮盖
	private void ChangeLayerNum(int num) {
		// Works on the items field; the Unity bool check skips entries that are null or already
		// destroyed. The square sprite gets num and the item renderer num + 2, keeping the item
		// drawn above its square.
		foreach(var i in items) {
			if(i) {
				i.square.GetComponent<SpriteRenderer>().sortingOrder = num;
				i.sprRenderer.sortingOrder = num+2;
			}
		}
	}

	public void CheckShowTutorial()
	{
		// Runs on OnPreparePlay. ShowTutorial re-checks the level and completion, so each branch
		// only marks its tutorial if it is still incomplete.
		if (LevelManager.THIS.currentLevel == 2) {
			ShowTutorial(EnumTutorialType.MoveLimit);
		} else if (LevelManager.THIS.currentLevel == 3) {
			ShowTutorial(EnumTutorialType.TimeLimit);
		} else if (LevelManager.THIS.currentLevel == 4) {
			ShowTutorial(EnumTutorialType.ItemIngredient);
		} else if (LevelManager.THIS.currentLevel == 6) {
			ShowTutorial(EnumTutorialType.SquareBlock);
		} else if (LevelManager.THIS.currentLevel == 11) {
			ShowTutorial(EnumTutorialType.SquareThriving);
		} else if (LevelManager.THIS.currentLevel == 16) {
			ShowTutorial(EnumTutorialType.SquareSolidBlock);
		} else if (LevelManager.THIS.currentLevel == 17) {
			ShowTutorial(EnumTutorialType.SquareWireBlock);
		}
	}

	public void OnClickMask()
	{
		// Ends the tutorial that belongs to the current level. Level 1 has no branch, so mask
		// clicks there change no record.
		if (LevelManager.THIS.currentLevel == 2) {
			EndTutorial(EnumTutorialType.MoveLimit);
		} else if (LevelManager.THIS.currentLevel == 3) {
			EndTutorial(EnumTutorialType.TimeLimit);
		} else if (LevelManager.THIS.currentLevel == 4) {
			EndTutorial(EnumTutorialType.ItemIngredient);
		} else if (LevelManager.THIS.currentLevel == 6) {
			EndTutorial(EnumTutorialType.SquareBlock);
		} else if (LevelManager.THIS.currentLevel == 11) {
			EndTutorial(EnumTutorialType.SquareThriving);
		} else if (LevelManager.THIS.currentLevel == 16) {
			EndTutorial(EnumTutorialType.SquareSolidBlock);
		} else if (LevelManager.THIS.currentLevel == 17) {
			EndTutorial(EnumTutorialType.SquareWireBlock);
		} else if (LevelManager.THIS.currentLevel == 33) {
			// Level 33 has two steps on one mask: the first click completes ItemBombs and marks
			// ItemBombTimer, which updates currentTutorialID, so the second click takes the else
			// branch and completes the timer step.
			if (currentTutorialID == (int)EnumTutorialType.ItemBombs) {
				EndTutorial(EnumTutorialType.ItemBombs);		
				ShowTutorial(EnumTutorialType.ItemBombTimer);
			} else if(currentTutorialID == (int)EnumTutorialType.ItemBombTimer) {
				EndTutorial(EnumTutorialType.ItemBombTimer);
			}
		}
	}

	public void ShowTutorial(EnumTutorialType enumTutorialType)
	{
		// The record is looked up before the switch; the cases read tutorialInfo.IsComplete(), so
		// every type listed here must have a record in tutorialInfos.
		int id = (int)enumTutorialType;
		TutorialInfo tutorialInfo = GetTutorialInfo(id);
		switch (enumTutorialType) {
			case EnumTutorialType.LevelSelect:
				// The four first-run steps are skipped only when complete and at least one level
				// is finished; with completeLevel 0 they can be marked SHOWING again even if
				// complete.
				if (tutorialInfo.IsComplete() && Archive.Instance.completeLevel >= 1) {
					return;	
				}
				break;
			case EnumTutorialType.OpenLevel:
				if (tutorialInfo.IsComplete() && Archive.Instance.completeLevel >= 1) {
					return;	
				}
				break;
			case EnumTutorialType.Play:
				if (tutorialInfo.IsComplete() && Archive.Instance.completeLevel >= 1) {
					return;
				}
				break;
			case EnumTutorialType.ItemStripped:
				if (tutorialInfo.IsComplete() && Archive.Instance.completeLevel >= 1) {
					return;
				}
				break;
			//具体的初始化玩法引导
			case EnumTutorialType.MoveLimit:
				// Level-bound steps are skipped when complete or when the current level differs;
				// for example, MoveLimit is marked only on level 2.
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 2) {
					return;	
				}
				break;
			case EnumTutorialType.TimeLimit:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 3) {
					return;	
				}
				break;
			case EnumTutorialType.ItemIngredient:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 4) {
					return;	
				}
				break;
			case EnumTutorialType.SquareBlock:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 6) {
					return;	
				}
				break;
			case EnumTutorialType.SquareThriving:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 11) {
					return;	
				}
				break;
			case EnumTutorialType.SquareSolidBlock:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 16) {
					return;	
				}
				break;
			case EnumTutorialType.SquareWireBlock:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 17) {
					return;	
				}
				break;
			case EnumTutorialType.ItemBombs:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 33) {
					return;	
				}
				break;
			case EnumTutorialType.ItemBombTimer:
				if (tutorialInfo.IsComplete() || LevelManager.THIS.currentLevel != 33) {
					return;	
				}
				break;
			// Any type without a case here, including HowToPlay and LevelSelect, returns without
			// touching the record or currentTutorialID.
			default:
				return;
		}
		// Only the ID and state change here; no OnShow callback and no Show method is called
		// directly by this method.
		currentTutorialID = tutorialInfo.ID;

		tutorialInfo.state = EnumTutorialState.SHOWING;
	}

	public void EndTutorial(EnumTutorialType enumTutorialType)
	{
		int id = (int)enumTutorialType;
		TutorialInfo tutorialInfo = GetTutorialInfo(id);
		// Only a SHOWING record becomes COMPLETE; a record that was never shown, or is already
		// complete, keeps its state.
		if (tutorialInfo != null) {
			if (tutorialInfo.state == EnumTutorialState.SHOWING) {
				tutorialInfo.state = EnumTutorialState.COMPLETE;
			}
		}

		// Cleared on every call, even when the ID has no record.
		LevelManager.Instance.preTutorial = false;
	}

	/// <summary>
	/// Returns the first record with this ID, or null; callers that dereference the result
	/// directly, such as OnDestroy and IsPreTutorial, rely on InitData having created that ID.
	/// </summary>
	public TutorialInfo GetTutorialInfo(int id)
	{
		for(int i = 0; i < tutorialInfos.Count; i++){
			if (tutorialInfos[i].ID == id) {
				return tutorialInfos[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first SHOWING record in list order, which is ascending ID after InitData, or
	/// null if none is showing.
	/// </summary>
	public TutorialInfo GetShowingTutorial()
	{
		for(int i = 0; i < tutorialInfos.Count; i++){
			if (tutorialInfos[i].state == EnumTutorialState.SHOWING) {
				return tutorialInfos[i];
			}
		}

		return null;
	}

	public void SetTipItems(List<Item> items)
	{
		// Stored before the level check, so GetItemsPositions and the UseBombItem methods see the
		// new list even when the stripped step is not started.
		tipItems = items;

		//这里仅仅是获取到需要处理的道具
		TutorialInfo howToPlayInfo = GetTutorialInfo((int)EnumTutorialType.HowToPlay);
		TutorialInfo itemStrippedInfo = GetTutorialInfo((int)EnumTutorialType.ItemStripped);
		// The stripped-item step follows how-to-play only on level 1, after HowToPlay is complete
		// and while ItemStripped is not.
		if (LevelManager.Instance.currentLevel == 1 && howToPlayInfo.IsComplete () && !itemStrippedInfo.IsComplete ()) {
			LevelManager.Instance.preTutorial = false;
			ShowTutorial(EnumTutorialType.ItemStripped);
		}
	}

	public bool IsPreTutorial()
	{
		if (LevelManager.THIS.currentLevel == 1) {
			return !(GetTutorialInfo((int)EnumTutorialType.HowToPlay).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 2) {
			return !(GetTutorialInfo((int)EnumTutorialType.MoveLimit).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 3) {
			return !(GetTutorialInfo((int)EnumTutorialType.TimeLimit).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 4) {
			return !(GetTutorialInfo((int)EnumTutorialType.ItemIngredient).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 6) {
			return !(GetTutorialInfo((int)EnumTutorialType.SquareBlock).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 11) {
			return !(GetTutorialInfo((int)EnumTutorialType.SquareThriving).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 16) {
			return !(GetTutorialInfo((int)EnumTutorialType.SquareSolidBlock).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 17) {
			return !(GetTutorialInfo((int)EnumTutorialType.SquareWireBlock).IsComplete());
		} else if (LevelManager.THIS.currentLevel == 33) {
			return !(GetTutorialInfo((int)EnumTutorialType.ItemBombs).IsComplete());
		}
		
		return false;
	}

	//这里是关卡界面，并非游戏界面（关卡选择）
	//When first install game
	public void ShowClickLevelTutorial()
	{
		// Highlights the level at map index 0, pointing the hand at it, raising its sprite and the
		// character above the mask, and locking map input and scrolling.
		isTutorial = true;
		
		//当前关卡的坐标点
		Transform currentLevelTransform = LevelsMap._instance.GetLevelByIndex(0).transform;

		text.GetComponent<Text>().text = "选中关卡，点击进入游戏";
		text.transform.localPosition = new Vector3(0f, -657f, 0f);
		tutorial.SetActive(true);



		hand_.PlayHandAnim(currentLevelTransform.position);
		
		//隐藏引导显示Level01的那个星星在引导之上
		SpriteRenderer levelSprite = currentLevelTransform.GetComponent<SpriteRenderer>();
		// The UI layer name, found by round-tripping through LayerMask, is used as a sprite
		// sorting layer name, so a sorting layer with that name must exist; order 3 places the
		// level sprite in that layer.
		levelSprite.sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("UI"));
		levelSprite.sortingOrder = 3;
		
		//设置Canvas Raycasers不再检查碰撞
		Transform levelsMap = GameObject.Find("Map/LevelsMap").transform;
		// Turning off the map canvas raycaster stops its UI from taking clicks while the tutorial
		// is up.
		levelsMap.Find("CanvasMap").GetComponent<GraphicRaycaster>().enabled = false;
		
		levelsMap.Find("Character").GetComponent<SpriteRenderer>().sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("UI"));
		
		// Scrolling stays off after DisableClickLevelTutorial; in this class only
		// DisableOpenLevelTutorial turns it back on.
		Camera.main.GetComponent<MapCamera>().DisableScrolling();
	}

	public void DisableClickLevelTutorial()
	{
		// Finds the level sprite by the path Levels/Level01, while the Show method reached it by
		// index 0; both must name the same object for the sorting to be restored.
		isTutorial = false;
		
		tutorial.SetActive(false);
		
		Transform levelsMap = GameObject.Find("Map/LevelsMap").transform;
		//隐藏引导显示Level01的那个星星在引导之下
		SpriteRenderer levelSprite = levelsMap.Find("Levels/Level01").GetComponent<SpriteRenderer>();
		// Puts the level sprite back on Default at order 1 and the character back on Default.
		levelSprite.sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("Default"));
		levelSprite.sortingOrder = 1;
		
		levelsMap.Find("Character").GetComponent<SpriteRenderer>().sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("Default"));
		
		//恢复Canvas Raycasers检查碰撞
		levelsMap.Find("CanvasMap").GetComponent<GraphicRaycaster>().enabled = true;
	}

	public void ShowOpenLevelTutorial()
	{
		isTutorial = true;

		// Shows the mask, raises PlayClone and the two MenuPlay canvases to order 4 and disables
		// CanvasGlobal's raycaster; DisableOpenLevelTutorial lowers them to 3.
		tutorial.SetActive(true);
		//遮罩
		blackLayer.GetComponent<SpriteRenderer>().sortingOrder = 4;
		//当前目标位置坐标
		Transform foregroundTransform = GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/PlayClone");
		// PlayClone is switched on for this step, the hand points at its position, and
		// DisableOpenLevelTutorial hides it again.
		foregroundTransform.gameObject.SetActive(true);
		GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/Image").GetComponent<Canvas>().sortingOrder = 4;
		GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/ImageTarget").GetComponent<Canvas>().sortingOrder = 4;
		
		
		hand_.PlayHandAnim(foregroundTransform.position);	 
		
		//禁用界面检测控制器
		GameObject canvasGlobalGO = GameObject.Find("CanvasGlobal");
		canvasGlobalGO.GetComponent<GraphicRaycaster>().enabled = false;
		
		// The caption is placed in its parent's local space: the button's world point is converted
		// there and the text sits 408 units below it.
		float posY = text.transform.parent.InverseTransformPoint(foregroundTransform.position).y;
		text.transform.localPosition = new Vector3(0f, posY - 408f, 0f);
		text.GetComponent<Text>().text = "达成目标即可通关，快开始吧！";
	}

	public void DisableOpenLevelTutorial() {
		isTutorial = false;

		tutorial.SetActive(false);
		blackLayer.GetComponent<SpriteRenderer>().sortingOrder = 3;

		GameObject.Find("CanvasGlobal").GetComponent<GraphicRaycaster>().enabled = true;

		GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/PlayClone").gameObject.SetActive(false);
		GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/Image").GetComponent<Canvas>().sortingOrder = 3;
		GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/ImageTarget").GetComponent<Canvas>().sortingOrder = 3;

		// Re-enables the map scrolling that ShowClickLevelTutorial turned off.
		Camera.main.GetComponent<MapCamera>().EnableScrolling();
	}
	
	public void ShowHowToPlayTutorial() {
		isTutorial = true;

		tutorial.SetActive(true);

		text.GetComponent<Text> ().text = "连接相同三个水果即可摧毁它们!";
		text.transform.localPosition = new Vector3(0f, -730f, 0f);
		
		// Only the combination items become clickable and are drawn on UI at orders 4 and 6, above
		// the mask, while the main canvas raycaster is off.
		SetItemsIsCanClick(items, true);
		SetItemsSortLayer (items, LayerMask.LayerToName (LayerMask.NameToLayer ("UI")));
		ChangeLayerNum(4);
		//disable根canvas
		LevelManager.Instance.SetCanvasRaycasterActive(false);
		if (HowToPlayTutorial != null)
			HowToPlayTutorial();
	}
	
	private void DisableHowToPlayTutorial() {
		isTutorial = false;

		tutorial.SetActive(false);
		
		// Reverses ShowHowToPlayTutorial: items lose clickability, return to Default at orders 0
		// and 2, and the raycaster comes back.
		SetItemsIsCanClick(items, false);
		SetItemsSortLayer (items, LayerMask.LayerToName (LayerMask.NameToLayer ("Default")));
		ChangeLayerNum(0);
		//enable根canvas
		LevelManager.Instance.SetCanvasRaycasterActive(true);
	}
	
	//HowToPlay完成后进入
	private void ShowUseBombItemTutorial() {
		isTutorial = true;

		// Requires at least one tip item. If the first one is not a stripped type, a pooled flower
		// drawn on UI is sent flying to it.
		if (tipItems [0].currentType != ItemsTypes.HORIZONTAL_STRIPPED && tipItems [0].currentType != ItemsTypes.VERTICAL_STRIPPED) {
			GameObject flower = LevelManager.THIS.GetFlowerFromPool();
			flower.GetComponent<SpriteRenderer>().sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("UI"));
			flower.GetComponent<Flower>().StartFly(tipItems[0].transform.position, tipItems[0], true);
		}

		text.GetComponent<Text>().text = "连接道具，可以消除整排水果";
		text.transform.localPosition = new Vector3(0f, -720f, 0f);

		tutorial.SetActive(true);

		// Tip items go to orders 3 and 5 and the UI layer, and only they stay clickable.
		ChangeLayerNum(tipItems, 3);
		SetItemsSortLayer(tipItems, LayerMask.LayerToName(LayerMask.NameToLayer("UI")));

		SetItemsIsCanClick(tipItems, true);
		LevelManager.Instance.SetCanvasRaycasterActive(false);
		if (UseStrippedTutorial != null) {
			UseStrippedTutorial();
		}
	}

	public void DisableUseBombItemTutorial() {
		isTutorial = false;

		tutorial.SetActive(false);

		// Reverses ShowUseBombItemTutorial for tipItems; EndTutorial() also calls this on level 1.
		ChangeLayerNum(tipItems, 0);
		SetItemsSortLayer(tipItems, LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
		SetItemsIsCanClick(tipItems, false);
		
		LevelManager.Instance.SetCanvasRaycasterActive(true);
	}

	public void ShowMoveLimitTutorial() {
		isTutorial = true;

		tutorial.SetActive(true);
		// The z of -101 in local space moves the tutorial layer forward; every matching Disable
		// method puts it back at Vector3.zero.
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		hand_.gameObject.SetActive(false);

		Transform limitInfoTransform = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo");
		// The limit panel is raised to order 5 for the step and lowered to 2 by
		// DisableMoveLimitTutorial.
		limitInfoTransform.GetComponent<Canvas>().sortingOrder = 5;
		
		text.transform.localPosition = new Vector3(0f, 832f, 0f);
		tip.gameObject.SetActive(true);
		
		Vector3 step = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo/Image").position;
		// The arrow starts 1.45 units right of the limit icon, turned 90 degrees, and PlayAnim is
		// given a point 0.2 further right.
		arrow_.transform.position = new Vector3(step.x + 1.45f, step.y, step.z);
		arrow_.transform.rotation = Quaternion.Euler(0F, 0F, 90F);
		arrow_.PlayAnim(new Vector3(arrow_.transform.position.x + .2F, step.y, step.z));

		arrow_.gameObject.SetActive(true);
		
		float posY = text.transform.parent.InverseTransformPoint(step).y;
		// This position replaces the one set earlier once the icon's position is known: the
		// caption sits 402 local units below the icon.
		text.transform.localPosition = new Vector3(0f, posY - 402f, 0f);
		// The caption shows LevelManager.THIS.Limit as the move count.
		text.GetComponent<Text> ().text = String.Format("需要在{0}步内完成目标！加油吧！", LevelManager.THIS.Limit);
	}
	
	public void DisableMoveLimitTutorial() {
		isTutorial = false;

		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);
		arrow_.gameObject.SetActive(false);

		Transform limitInfoTransform = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo");
		limitInfoTransform.GetComponent<Canvas>().sortingOrder = 2;
	}
	
	public void ShowTimeLimitTutorial() {
		isTutorial = true;

		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		hand_.gameObject.SetActive(false);
		
		Transform limitInfoTransform = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo");
		limitInfoTransform.GetComponent<Canvas>().sortingOrder = 5;

		tip.gameObject.SetActive(true);

		// Time.timeScale 0 pauses time-scaled gameplay while the step is up;
		// DisableTimeLimitTutorial sets it back to 1.
		Time.timeScale = 0f;
		
		Vector3 timeTransform = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo/Image").position;
		arrow_.transform.position = new Vector3(timeTransform.x + 1.45F, timeTransform.y, timeTransform.z);
		arrow_.transform.rotation = Quaternion.Euler(0F, 0F, 90F);
		arrow_.PlayAnim(new Vector3(arrow_.transform.position.x + .2F, timeTransform.y, timeTransform.z));

		arrow_.gameObject.SetActive(true);
		
		float posY = text.transform.parent.InverseTransformPoint(timeTransform).y;
		// The caption sits 260 local units below the limit icon.
		text.transform.localPosition = new Vector3(0f, posY - 260f, 0f);
		text.GetComponent<Text> ().text = String.Format("需要在1分钟内完成目标！加油吧！", LevelManager.THIS.Limit);
	}
	
	public void DisableTimeLimitTutorial() {
		isTutorial = false;
		Time.timeScale = 1f;

		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);
		arrow_.gameObject.SetActive(false);

		Transform limitInfoTransform = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo");
		limitInfoTransform.GetComponent<Canvas>().sortingOrder = 2;
	}
	
	public void ShowIngredientsTutorial() {
		isTutorial = true;
		hand_.gameObject.SetActive(false);
		tutorial.SetActive(true);

		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		
		// Requires at least one INGREDIENT item, since the arrow reads ingredients[0]. All
		// ingredients are raised to UI, at orders 4 and 6.
		List<Item> ingredients = LevelManager.THIS.GetItemsByType(ItemsTypes.INGREDIENT);
		SetItemsSortLayer(ingredients, LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
		ChangeLayerNum(ingredients, 4);
		
		Vector3 ingredientsPos = ingredients[0].transform.position;
		// The arrow sits 1.5 units above the first ingredient, turned 180 degrees, and bobs toward
		// a point 0.2 higher.
		arrow_.transform.position = new Vector3(ingredientsPos.x, ingredientsPos.y + 1.5F, ingredientsPos.z);
		arrow_.transform.rotation = Quaternion.Euler(0F, 0F, 180F);
		arrow_.PlayAnim(new Vector3(ingredientsPos.x, arrow_.transform.position.y + .2F, ingredientsPos.z));
		
		arrow_.gameObject.SetActive(true);
		
		LevelManager.Instance.SetCanvasRaycasterActive(false);
		// Item colliders and the canvas raycaster are both disabled here, and time is stopped
		// below, until DisableIngredientsTutorial.
		LevelManager.Instance.SetItemsColliderActive(false);
		
		text.GetComponent<Text> ().text = "消除花盆下方的水果\n让花盆掉落到底部，即可收集花盆！";
		text.transform.localPosition = new Vector3(0f, -695f, 0f);
		tip.SetActive(true);
		
		Time.timeScale = 0f;
	}
	
	public void DisableIngredientsTutorial() {
		isTutorial = false;
		
		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		tip.SetActive(false);
		arrow_.gameObject.SetActive(false);
		
		// Queries the ingredients again rather than keeping the earlier list, so the items lowered
		// are those present now.
		List<Item> ingredients = LevelManager.THIS.GetItemsByType(ItemsTypes.INGREDIENT);
		SetItemsSortLayer(ingredients, LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
		ChangeLayerNum(ingredients, 0);
		
		LevelManager.Instance.SetCanvasRaycasterActive(true);
		LevelManager.Instance.SetItemsColliderActive(true);
		
		Time.timeScale = 1f;
	}

	public void ShowBombsTutorial() {
		isTutorial = true;

		hand_.gameObject.SetActive(false);

		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);

		tip.gameObject.SetActive(true);

		// Requires at least one BOMB item, since the arrow is placed above bombs[0] in the same
		// way as the ingredient step.
		List<Item> bombs = LevelManager.THIS.GetItemsByType(ItemsTypes.BOMB);
		SetItemsSortLayer(bombs, LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
		ChangeLayerNum(bombs, 4);
		
		Vector3 bombPos = bombs[0].transform.position;
		arrow_.transform.position = new Vector3(bombPos.x, bombPos.y + 1.5F, bombPos.z);
		arrow_.transform.rotation = Quaternion.Euler(0F, 0F, 180F);
		arrow_.PlayAnim(new Vector3(bombPos.x, arrow_.transform.position.y + .2F, bombPos.z));
		
		arrow_.gameObject.SetActive(true);
		
		LevelManager.Instance.SetCanvasRaycasterActive(false);
		LevelManager.Instance.SetItemsColliderActive(false);
		
		text.GetComponent<Text> ().text = "连接与炸弹颜色相同的水果消除炸弹！";
		text.transform.localPosition = new Vector3(0f, -667f, 0f);
	}
	
	public void DisableBombsTutorial() {
		// Undoes ShowBombsTutorial, re-querying the bombs and returning them to Default at orders
		// 0 and 2.
		isTutorial = false;
		
		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);
		arrow_.gameObject.SetActive(false);
		
		List<Item> bombs = LevelManager.THIS.GetItemsByType(ItemsTypes.BOMB);
		SetItemsSortLayer(bombs, LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
		ChangeLayerNum(bombs, 0);
		
		LevelManager.Instance.SetCanvasRaycasterActive(true);
		LevelManager.Instance.SetItemsColliderActive(true);
	}

	
	//时间炸弹计时器
	public void ShowBombTimerTutorial() {
		isTutorial = true;
		
		hand_.gameObject.SetActive(false);
		
		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		
		tip.gameObject.SetActive(true);
		
		// Only each bomb's first child Canvas is raised to UI at order 4; a bomb without a child
		// Canvas would throw here.
		List<Item> bombs = LevelManager.THIS.GetItemsByType(ItemsTypes.BOMB);
		for (int i = 0; i < bombs.Count; i++)
		{
			Canvas canvas = bombs[i].gameObject.GetComponentInChildren<Canvas>();
			canvas.sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("UI"));
			canvas.sortingOrder = 4;
		}
		
		LevelManager.Instance.SetCanvasRaycasterActive(false);
		LevelManager.Instance.SetItemsColliderActive(false);
		
		text.GetComponent<Text> ().text = "小心炸弹计步器！在炸弹爆炸前消除它！";
		text.transform.localPosition = new Vector3(0f, -667f, 0f);
	}
	
	public void DisableBombTimerTutorial() {
		isTutorial = false;
		
		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);

		List<Item> bombs = LevelManager.THIS.GetItemsByType(ItemsTypes.BOMB);

		for (int i = 0; i < bombs.Count; i++) 
		{
			Canvas canvas = bombs[i].gameObject.GetComponentInChildren<Canvas>();
			canvas.sortingLayerName = LayerMask.LayerToName(LayerMask.NameToLayer("Default"));
			// Bomb canvases return to Default at order 3, not 0.
			canvas.sortingOrder = 3;
		}
		
		LevelManager.Instance.SetCanvasRaycasterActive(true);
		LevelManager.Instance.SetItemsColliderActive(true);
	}

	public void ShowBlockSquareTutorial() {
		isTutorial = true;
		
		hand_.gameObject.SetActive(false);
		
		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		
		text.GetComponent<Text> ().text = "消除土块上的水果，即可击碎土块~";
		text.transform.localPosition = new Vector3(0f, -108f, 0f);
		
		tip.SetActive(true);
		
		// Each block square goes to UI at order 4 and the item on it to order 6, so the item draws
		// above the square; every square's item must be non-null.
		List<Square> blocks = LevelManager.THIS.GetSquaresByType(SquareTypes.BLOCK);
		for (int i = 0; i < blocks.Count; i++)
		{
			blocks[i].item.SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
			blocks[i].item.sprRenderer.sortingOrder = 6;
			blocks[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
			blocks[i].SetSortingOrder(4);
		}
	}
	
	public void DisableBlockSquareTutorial() {
		isTutorial = false;
		
		// Turns the hand back on after the block step hid it.
		hand_.gameObject.SetActive(true);
		
		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		
		tip.SetActive(false);
		
		List<Square> blocks = LevelManager.THIS.GetSquaresByType(SquareTypes.BLOCK);
		for (int i = 0; i < blocks.Count; i++)
		{
			blocks[i].item.SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
			// Items return to order 2 and squares to 0 on the Default layer.
			blocks[i].item.sprRenderer.sortingOrder = 2;
			blocks[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
			blocks[i].SetSortingOrder(0);
		}
	}

	public void ShowWireBlockSquareTutorial() {
		hand_.gameObject.SetActive(false);
		
		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		
		text.GetComponent<Text> ().text = "连接冰块中的水果\n" + "消除相同的水果越多\n" + "击碎冰块的速度越快哦~";
		text.transform.localPosition = new Vector3(0f, -225f, 0f);

		tip.gameObject.SetActive(true);

		// Requires at least one WIREBLOCK square, since the arrow is placed above squares[0].
		List<Square> squares = LevelManager.THIS.GetSquaresByType(SquareTypes.WIREBLOCK);
		for (int i = 0; i < squares.Count; i++)
		{
			squares[i].item.SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
			squares[i].item.sprRenderer.sortingOrder = 6;
			squares[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
			squares[i].SetSortingOrder(4);
		}
		
		Vector3 squarePosition = squares[0].transform.position;
		arrow_.transform.position = new Vector3(squarePosition.x, squarePosition.y + 1.5F, squarePosition.z);
		arrow_.transform.rotation = Quaternion.Euler(0F, 0F, 180F);
		arrow_.PlayAnim(new Vector3(squarePosition.x, arrow_.transform.position.y + .2F, squarePosition.z));
		
		arrow_.gameObject.SetActive(true);
	}
	
	public void DisableWireBlockSquareTutorial() {		
		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);

		List<Square> squares = LevelManager.THIS.GetSquaresByType(SquareTypes.WIREBLOCK);
		for (int i = 0; i < squares.Count; i++)
		{
			squares[i].item.SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
			squares[i].item.sprRenderer.sortingOrder = 2;
			squares[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
			squares[i].SetSortingOrder(0);
		}
		
		arrow_.gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises all thriving squares to UI at order 4, puts the caption above the highest one and
	/// pauses time until DisableThrivingSquareTutorial.
	/// </summary>
	public void ShowThrivingSquareTutorial() {
		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);

		tip.gameObject.SetActive(true);

		hand_.gameObject.SetActive(false);

		//查找最大的y值，作为引导提示点的坐标值
		float maxPosY = 0f;
		List<Square> squares = LevelManager.THIS.GetSquaresByType(SquareTypes.THRIVING);
		for (int i = 0; i < squares.Count; i++)
		{
			squares[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
			squares[i].SetSortingOrder(4);

			Vector3 squarePosition = squares[i].transform.position;
			// Seeding from the first square makes the maximum correct even when every square lies
			// below y = 0; for squares at y -3 and -1, maxPosY ends at -1.
			if (i == 0 || squarePosition.y > maxPosY) {
				maxPosY = squarePosition.y;
			}
		}

		// Only the y value matters: the point is converted into the caption parent's space and the
		// text is placed 161 units above it.
		float posY = text.transform.parent.InverseTransformPoint(new Vector3(0f, maxPosY, 0f)).y;
		text.transform.localPosition = new Vector3(0f, posY + 161f, 0f);

		text.GetComponent<Text> ().text = "消除阻挡物周边的水果，即可消除阻挡物\n" + "小心，阻挡物可是会再生的！";
		
		Time.timeScale = 0f;
	}
	
	public void DisableThrivingSquareTutorial() {
		
		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);

		List<Square> squares = LevelManager.THIS.GetSquaresByType(SquareTypes.THRIVING);
		for (int i = 0; i < squares.Count; i++)
		{
			squares[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
			squares[i].SetSortingOrder(0);
		}

		// Restores normal time after the pause set by ShowThrivingSquareTutorial.
		Time.timeScale = 1f;
	}

	public void ShowSolidBlockSquareTutorial() {
		isTutorial = true;
		hand_.gameObject.SetActive(false);
		
		tutorial.SetActive(true);
		tutorial.transform.localPosition = new Vector3(0f, 0f, -101f);
		
		//开启tip
		tip.gameObject.SetActive(true);

		List<Square> squares = LevelManager.THIS.GetSquaresByType(SquareTypes.SOLIDBLOCK);
		// Like the thriving search, this one seeds from the first square, so boards lying
		// entirely below y = 0 still anchor at their highest square.
		float maxPosY = 0f;
		for (int i = 0; i < squares.Count; i++)
		{
			squares[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("UI")));
			squares[i].SetSortingOrder(4);

			Vector3 squarePos = squares[i].transform.position;
			if (i == 0) {
				maxPosY = squarePos.y;
			} else {
				if (squarePos.y > maxPosY) {
					maxPosY = squarePos.y;
				}
			}
		}

		float posY = text.transform.parent.InverseTransformPoint(new Vector3(0f, maxPosY, 0f)).y;
		text.GetComponent<Text> ().text = "消除石块周边的水果，即可消除石块！";
		// The caption sits 200 local units above the highest solid block.
		text.transform.localPosition = new Vector3(0f, posY + 200f, 0f);
	}
	
	public void DisableSolidBlockSquareTutorial() {
		isTutorial = false;

		tutorial.SetActive(false);
		tutorial.transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		tip.gameObject.SetActive(false);
		
		List<Square> squares = LevelManager.THIS.GetSquaresByType(SquareTypes.SOLIDBLOCK);
		for (int i = 0; i < squares.Count; i++)
		{
			squares[i].SetSortingLayer(LayerMask.LayerToName(LayerMask.NameToLayer("Default")));
			squares[i].SetSortingOrder(0);
		}
	}

	/// <summary>
	/// Overload with no arguments: on level 1 or below it hides both the how-to-play and
	/// stripped-item presentations, whichever is showing, and leaves all TutorialInfo states
	/// unchanged.
	/// </summary>
	public void EndTutorial() {
		if (LevelManager.THIS.currentLevel > 1) {
			return;
		}

		DisableHowToPlayTutorial();
		DisableUseBombItemTutorial();
	}

	#region private

	//如果之前没有体验过，就默认整个游戏的所有引导化走一遍
	//这是第一次初始化
	private void InitData()
	{
		// inited is set and currentTutorialID starts at 0 before the records are built.
		inited = true;
		//设置为默认
		currentTutorialID = 0;

		//获取所有引导点
		int tutorialCount = 13;

		//默认进入游戏都会走一遍引导
		if (IsShowTutorial())
		{
			// IsShowTutorial returns true as shown, so this branch runs and currentTutorialID
			// becomes 1.
			currentTutorialID = 1;
		}
		else
		{
			currentTutorialID = tutorialCount;
		}

		if (currentTutorialID > 0)
		{
			//默认都需要调用一遍引导
			tutorialInfos.Clear();
			// Trace with currentTutorialID = 1: i runs from 0 to 12 and adds records with IDs 1
			// through 13, in that order, after clearing any earlier ones.
			for (int i = currentTutorialID - 1; i < tutorialCount; i++)
			{
				tutorialInfos.Add(new TutorialInfo(i + 1));
			}
		}

		// Callbacks are bound right after the records exist. Awake looks up the hand, arrow and
		// tip only after this, which works because those callbacks run later.
		InitTutorial();
	}

	private void InitTutorial()
	{
		// Inside this loop, tutorial is the TutorialInfo loop variable, which hides the GameObject
		// field of the same name.
		foreach (var tutorial in tutorialInfos)
		{
			// A record whose ID matches no case keeps whatever OnShow and OnComplete values
			// TutorialInfo starts with.
			switch (tutorial.ID) {
				case (int)EnumTutorialType.LevelSelect:
					tutorial.OnShow = ShowClickLevelTutorial;
					tutorial.OnComplete = DisableClickLevelTutorial;
					break;
				case (int)EnumTutorialType.OpenLevel:
					tutorial.OnShow = ShowOpenLevelTutorial;
					tutorial.OnComplete = DisableOpenLevelTutorial;
					break;
				case (int)EnumTutorialType.HowToPlay:
					tutorial.OnShow = ShowHowToPlayTutorial;
					tutorial.OnComplete = DisableHowToPlayTutorial;
					break;
				case (int)EnumTutorialType.ItemStripped:
					tutorial.OnShow = ShowUseBombItemTutorial;	
					tutorial.OnComplete = DisableUseBombItemTutorial;
					break;
				case (int)EnumTutorialType.MoveLimit:
					tutorial.OnShow = ShowMoveLimitTutorial;
					tutorial.OnComplete = DisableMoveLimitTutorial;
					break;
				case (int)EnumTutorialType.TimeLimit:
					tutorial.OnShow = ShowTimeLimitTutorial;
					tutorial.OnComplete = DisableTimeLimitTutorial;
					break;
				case (int)EnumTutorialType.ItemIngredient:
					tutorial.OnShow = ShowIngredientsTutorial;
					tutorial.OnComplete = DisableIngredientsTutorial;
					break;
				case (int)EnumTutorialType.SquareBlock:
					tutorial.OnShow = ShowBlockSquareTutorial;
					tutorial.OnComplete = DisableBlockSquareTutorial;
					break;
				case (int)EnumTutorialType.SquareWireBlock:
					tutorial.OnShow = ShowWireBlockSquareTutorial;
					tutorial.OnComplete = DisableWireBlockSquareTutorial;
					break;
				case (int)EnumTutorialType.SquareThriving:
					tutorial.OnShow = ShowThrivingSquareTutorial;
					tutorial.OnComplete = DisableThrivingSquareTutorial;
					break;
				case (int)EnumTutorialType.SquareSolidBlock:
					tutorial.OnShow = ShowSolidBlockSquareTutorial;
					tutorial.OnComplete = DisableSolidBlockSquareTutorial;
					break;
				case (int)EnumTutorialType.ItemBombs:
					tutorial.OnShow = ShowBombsTutorial;	
					tutorial.OnComplete = DisableBombsTutorial;
					break;
				case (int)EnumTutorialType.ItemBombTimer:
					tutorial.OnShow = ShowBombTimerTutorial;	
					tutorial.OnComplete = DisableBombTimerTutorial;
					break;
			}
		}

	}

	/// <summary>
	/// Null entries are skipped; each remaining item and its square are moved to the same sorting
	/// layer, so they keep drawing together.
	/// </summary>
	private void SetItemsSortLayer (List<Item> items, string layerName = "Default") {
		for (int i=0; i<items.Count; i++)
			if(items[i] != null)
		{
			items[i].SetSortingLayer(layerName);
			//设置方盒为UI层，显示在UI界面之上
			items[i].square.SetSortingLayer(layerName);
		}
	}
	
	private void SetItemsIsCanClick(List<Item> items, bool isCanClick)
	{
		// Unlike SetItemsSortLayer, this loop has no null check, so every entry must be a live
		// item.
		for (int i = 0; i < items.Count; i++)
		{
			items[i].isCanClick = isCanClick;
		}
	}

	private bool IsShowTutorial()
	{
		// Returns true unconditionally; InitData and isAllPass both branch on this result.
		return true;
	}

	//调整消除动画的层级关系
	private void ChangeLayerNum(List<Item> items_, int num) {
		// Same as the field-based overload except that the item's order is set through
		// Item.SetSortingOrder rather than directly on sprRenderer.
		foreach(var i in items_) {
			if(i) {
				i.square.GetComponent<SpriteRenderer>().sortingOrder = num;
				i.SetSortingOrder(num + 2);
			}
		}
	}
		
	/// <summary>
	/// Handler for the "on_destroy_items" event. The first branch applies only on level 1 with no
	/// level finished yet, so later visits to level 1 do not change the first-run steps.
	/// </summary>
	private void OnDestroyItems()
	{
		//方盒消失后,Map跳转进来道具消除后，自动进入游戏，所以不能影响第一次的玩法
		if (LevelManager.THIS.currentLevel == 1 && Archive.Instance.completeLevel == 0) {
			// When the how-to-play step is current, a clear completes Play and sets preTutorial
			// back to true. When the stripped step is current, the clear completes that step.
			if (currentTutorialID == (int)EnumTutorialType.HowToPlay) {
				EndTutorial (EnumTutorialType.Play);

				LevelManager.Instance.preTutorial = true;
			} else if (currentTutorialID == (int)EnumTutorialType.ItemStripped) {
				EndTutorial (EnumTutorialType.ItemStripped);
			}
		}
		
		// Runs only on level 1, when exactly one level is complete and InitScript.firstLaunch is
		// set.
		if(LevelManager.THIS.currentLevel == 1 && Archive.Instance.completeLevel == 1 && InitScript.firstLaunch)
		{
			InterstitialAdManager.Instance.Init();
		}
	}

	/// <summary>
	/// Handler for the "on_fallingdown" event that Awake subscribes to; its body is empty.
	/// </summary>
	private void OnItemsFallingDown()
	{

	}

	#endregion
}
