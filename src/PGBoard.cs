/*
 * Builds and runs the letter grid of a word puzzle. SetupTile lays out a square board of 2 to 6
 * cells per side, FillBoard puts one letter object in each cell, and callers pass cell indexes to
 * AddToSelected, which only grows a chain of touching cells. In Adventure mode each mouse release
 * checks the selected string with the session. A wrong word plays each letter's error animation
 * and clears; a right one sends the letters to the solver's slots, drops the rest and may end the
 * level. Daily mode instead fills DailySuggestList slots and compares their joined letters with
 * the day's word once every slot is taken, and all delayed steps run through TimedMethod
 * coroutines on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class PGBoard : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no board exists; a board that
	/// wakes later replaces the earlier reference.
	/// </summary>
	public static PGBoard inst = null;
	
	/// <summary>
	/// Cast to int, it keys Pos, which has entries for 2 to 6, and minus Board2x2 it indexes
	/// pfLetters.
	/// </summary>
	public eBoardSize BoardSize;

	/// <summary>
	/// Cells in creation order, row by row from the top-left, so Board[k] has CellID k + 1;
	/// SelectedCells and letter IDs are indexes into this list.
	/// </summary>
	public List<PGCell> Board 				= new List<PGCell>();
	public List<Transform> DLetterCells		= new List<Transform>();
	public List<PGDailyLetter> DLetters 	= new List<PGDailyLetter>();
	public List<PGDailyLetterB> DLettersB 	= new List<PGDailyLetterB>();

	/// <summary>
	/// One slot per letter of the daily word; null marks an empty slot, and slot i is drawn at the
	/// position of DLetters[i].
	/// </summary>
	public PGDailyLetterB[] DailySuggestList;

	/// <summary>
	/// Origin and spacing of the last built grid; each setup method sets them and createTiles
	/// stores its arguments again.
	/// </summary>
	[HideInInspector]
	private float StartX, StartY, StepX, StepY;

	/// <summary>
	/// Board size, then 1-based cell ID, then the 1-based IDs of the up to eight touching cells,
	/// diagonals included.
	/// </summary>
	private Dictionary<int, Dictionary<int, List<int>>> Pos;
	/// <summary>
	/// 0-based Board indexes in the order picked; AddToSelected only appends a cell that touches
	/// the last one.
	/// </summary>
	public List<int>SelectedCells = new List<int>();

	public bool startSelection = false;

	private bool forceCheck;

	PGSceneManager sm;

	public bool isPremium
	{
		get{
			return false;
		}
	}

	public bool isADAvailable;

	void Awake()
	{
		inst = this;
		sm = PGSceneManager.inst;
		// isPremium always returns false, so this is set to true.
		isADAvailable = !isPremium;
		// The neighbour table has to exist before any selection check reads it.
		initPos();
	}

	void OnDestroy()
	{
		inst = null;
	}

	public void initPos()
	{
		// Sizes 2 to 5 are listed; 6 is filled below from rows and columns. Cells are numbered row
		// by row, so on 4x4 cell 6 touches 1,2,3,5,7,9,10,11.
		Pos = new Dictionary<int, Dictionary<int, List<int>>>
		{
			{2,new Dictionary<int, List<int>>()
				{
					{1,new List<int>{2,3,4}},
					{2,new List<int>{1,3,4}},
					{3,new List<int>{2,1,4}},
					{4,new List<int>{2,3,1}}
				}
			},
			{3,new Dictionary<int, List<int>>()
				{
					{1,new List<int>{2,5,4}},
					{2,new List<int>{1,4,5,6,3}},
					{3,new List<int>{2,5,6}},
					{4,new List<int>{1,2,5,8,7}},
					{5,new List<int>{1,2,3,4,6,7,8,9}},
					{6,new List<int>{3,2,5,8,9}},
					{7,new List<int>{4,5,8}},
					{8,new List<int>{7,4,5,6,9}},
					{9,new List<int>{6,5,8}}
				}
			},
			{4,new Dictionary<int, List<int>>()
				{
					{1,new List<int>{2,6,5}},
					{2,new List<int>{1,3,7,6,5}},
					{3,new List<int>{2,6,7,8,4}},
					{4,new List<int>{3,7,8}},
					{5,new List<int>{1,2,6,10,9}},
					{6,new List<int>{1,2,3,7,11,10,9,5}},
					{7,new List<int>{2,3,4,8,12,11,10,6}},
					{8,new List<int>{4,3,7,11,12}},
					{9,new List<int>{5,6,10,14,13}},
					{10,new List<int>{5,6,7,11,15,14,13,9}},
					{11,new List<int>{6,10,7,8,12,16,15,14}},
					{12,new List<int>{8,7,11,15,16}},
					{13,new List<int>{9,10,14}},
					{14,new List<int>{13,9,10,11,15}},
					{15,new List<int>{14,10,11,12,16}},
					{16,new List<int>{12,11,15}}
				}
			},
			{5,new Dictionary<int, List<int>>()
				{
					{1,new List<int>{2,6,7}},
					{2,new List<int>{1,3,8,7,6}},
					{3,new List<int>{2,4,9,8,7}},
					{4,new List<int>{3,5,10,9,8}},
					{5,new List<int>{4,9,10}},
					{6,new List<int>{1,2,7,12,11}},
					{7,new List<int>{1,2,3,8,13,12,11,6}},
					{8,new List<int>{2,3,4,9,14,13,12,7}},
					{9,new List<int>{3,4,5,10,15,14,13,8}},
					{10,new List<int>{5,4,9,14,15}},
					{11,new List<int>{6,7,12,17,16}},
					{12,new List<int>{6,7,8,13,18,17,16,11}},
					{13,new List<int>{7,8,9,14,19,18,17,12}},
					{14,new List<int>{8,9,10,15,20,19,18,13}},
					{15,new List<int>{10,9,14,19,20}},
					{16,new List<int>{11,12,17,22,21}},
					{17,new List<int>{11,12,13,18,23,22,21,16}},
					{18,new List<int>{12,13,14,19,24,23,22,17}},
					{19,new List<int>{13,14,15,20,25,24,23,18}},
					{20,new List<int>{15,14,19,24,25}},
					{21,new List<int>{16,17,22}},
					{22,new List<int>{21,16,17,18,23}},
					{23,new List<int>{22,17,18,19,24}},
					{24,new List<int>{23,18,19,20,25}},
					{25,new List<int>{20,19,24}}
				}
			}
		};
		// Size 6 is generated: two 0-based cells touch when their rows (n / 6) and columns (n % 6)
		// each differ by at most one, so c = 7 (row 1, column 1) gets IDs 1, 2, 3, 7, 9, 13, 14,
		// 15.
		Pos.Add (6, new Dictionary<int, List<int>> ());
		for (int c = 0; c < 36; c++) {
			List<int> around = new List<int> ();
			for (int n = 0; n < 36; n++)
				if (n != c && Mathf.Abs (n / 6 - c / 6) <= 1 && Mathf.Abs (n % 6 - c % 6) <= 1)
					around.Add (n + 1);
			// Key and entries are shifted to 1-based IDs to match the listed sizes.
			Pos [6].Add (c + 1, around);
		}
	}

	public void FallDownByHint()
	{
		// Only cells marked filled that still hold a letter react to the hint.
		foreach (PGCell c in Board)
		{
			if(c.isFilled && c.Letter != null)
				c.Letter.FallDownByUseHint();
		}
	}

	public void SetupTile(eBoardSize size)
	{
		// Clearing first removes the old cells from Board, so new cells start at index 0; a size
		// outside the cases leaves the board empty.
		ClearBoard();
		BoardSize = size;
		switch (size) {
		case eBoardSize.Board2x2:			
			setupBoardFor2x2 ();
			break;
		case eBoardSize.Board3x3:			
			setupBoardFor3x3 ();
			break;
		case eBoardSize.Board4x4:			
			setupBoardFor4x4 ();
			break;
		case eBoardSize.Board5x5:			
			setupBoardFor5x5 ();
			break;			
		case eBoardSize.Board6x6:			
			setupBoardFor6x6 ();
			break;
		default:
			break;
		}
	}

	public void ResetDailyLists()
	{
		DLetterCells.Clear ();
		DLetters.Clear ();
		DLettersB.Clear ();
	}

	public void WrongRemoveAllDailyLetters()
	{
		// Sends each occupied slot's letter back to its owner; each slot becomes null only when
		// that letter's return tween ends.
		for (int i = 0; i < DailySuggestList.Length; i++) {
			if (DailySuggestList [i] != null)
				removeFromSuggestList (DailySuggestList [i]);
		}
	}

	public bool DailyCheckAllLetterPlaced()
	{
		// A slot array of length zero counts as all placed.
		bool allPlaced = true;
		for (int i = 0; i < DailySuggestList.Length; i++) {
			if(DailySuggestList[i] == null)
			{
				allPlaced = false;
				break;
			}
		}
		return allPlaced;
	}

	public void addToSuggestList(PGDailyLetterB letter)	//letter order based on DLetter order, don't break!
	{
		// Takes the first empty slot, so letters land from left to right; if every slot is taken
		// the letter is not placed, but the full-slot check below still runs.
		for(int i = 0; i < DailySuggestList.Length; i++)
		{
			if (DailySuggestList [i] == null) {
				DailySuggestList [i] = letter;
				letter.isFloating = true;				
				// The letter shrinks to 0.54 scale and flies to the slot at z -0.2; isSuggested
				// becomes true only when the 0.3 s move ends.
				letter.transform.DOScale(PGVector3.Same(0.54f), 0.5f);
				letter.transform.DOMove(new Vector3(DLetters[i].transform.position.x, DLetters[i].transform.position.y, -0.2f), 0.3f)
					.SetEase(Ease.InBack)
					.OnComplete(()=>{
					letter.isFloating = false;
					letter.isSuggested = true;
				});
				break;
			}
		}

		// The slot was filled synchronously above, so this check already counts the new letter
		// while it is still moving.
		if (DailyCheckAllLetterPlaced()) {
			if (CheckDailyPuzzleIsCorrect ()) {
				if(PGSettings.inst.SoundFX)
					TimedMethod(0.2f,()=>{
						PGSceneManager.inst.DailySolved_AS_Play();});
				PGSceneManager.inst.DailyPuzzleSolved ();
			} else {
				if(PGSettings.inst.SoundFX)
					TimedMethod(0.5f,()=>{
					PGSceneManager.inst.WrongAS_Play();});
				// A wrong guess is sent back after 0.5 s, together with the error sound.
				TimedMethod (0.5f, () => {
					WrongRemoveAllDailyLetters ();
				});
			}
		}
	}

	public bool CheckDailyPuzzleIsCorrect()
	{
		// Joins the slot letters in slot order and compares ordinally with the day's word; every
		// slot must be non-null, which addToSuggestList makes sure of by checking
		// DailyCheckAllLetterPlaced first.
		string guess = string.Empty;
		for (int i = 0; i < DailySuggestList.Length; i++) {
			guess += DailySuggestList [i].Letter.ToString ();
		}
		_D.Log ("str: " + guess + " word:" + PGSession.inst.DailyPuzzles[PGSettings.inst.GameLanguage].word);
		return guess.Equals (PGSession.inst.DailyPuzzles[PGSettings.inst.GameLanguage].word);
	}

	public void removeFromSuggestList(PGDailyLetterB letter)
	{		
		// The slot is reset to null only when the return tween completes, so it stays occupied for
		// those 0.3 s and addToSuggestList skips it meanwhile.
		for(int i = 0; i < DailySuggestList.Length; i++)
		{
			if (DailySuggestList[i] == letter) {
				letter.isFloating = true;				
				letter.transform.DOScale(Vector3.one, 0.3f);
				letter.transform.DOMove(new Vector3(letter.Owner.position.x, letter.Owner.position.y, -0.2f), 0.3f)
					.SetEase(Ease.InBack)
					.OnComplete(()=>{
						letter.isFloating = false;
						letter.isSuggested = false;
						DailySuggestList[i] = null;
					});
				break;
			}
		}
	}
	//-----------------
	void ClearBoard()
	{
		// Destroying the container's children removes the cell objects and the letters parented to
		// them.
		Board.Clear ();
		PGVars.inst.BoardContainer.PGDestroyAllChilds ();
	}

	void setupBoardFor2x2()
	{
		StartX = -2.24f;
		StartY = 2.14f;
		StepX = 4.48f;
		StepY = 4.491f;
		createTiles (2, StartX, StartY, StepX, StepY);
	}

	void setupBoardFor3x3()
	{
		StartX = -3f;
		StartY = 2.89f;
		StepX = 3f;
		StepY = 3f;
		createTiles (3, StartX, StartY, StepX, StepY);
	}

	void setupBoardFor4x4()
	{
		StartX = -3.41f;
		StartY = 3.2f;
		StepX = 2.25f;
		StepY = 2.25f;
		createTiles (4, StartX, StartY, StepX, StepY);
	}

	void setupBoardFor5x5()
	{
		StartX = -3.45f;
		StartY = 3.38f;
		StepX = 1.75f;
		StepY = 1.75f;
		createTiles (5, StartX, StartY, StepX, StepY);
	}

	void setupBoardFor6x6()
	{
		StartX = -3f;
		StartY = 2f;
		StepX = 3f;
		StepY = 3f;
		createTiles (6, StartX, StartY, StepX, StepY);
	}

	void createTiles(int Count, float _StartX, float _StartY, float _StepX, float _StepY)
	{
		StartX = _StartX;
		StartY = _StartY;
		StepX = _StepX;
		StepY = _StepY;
		
		int ID = 0;
		// Rows i go downward and columns e rightward; on 3x3, row 1, column 2 gets ID 6 at local
		// position (-3 + 2 × 3, 2.89 - 3) = (3, -0.11).
		for(int i = 0; i < Count; i++)
		{
			for(int e = 0; e < Count; e++)
			{
				ID++;
				GameObject cell = GameObject.Instantiate(PGVars.inst.pfCell);
				PGCell Cell = cell.GetComponent<PGCell>();
				cell.transform.parent = PGVars.inst.BoardContainer;
				cell.transform.localPosition = new Vector3(StartX + (StepX * e), StartY - (StepY * i));
				Cell.CellID = ID;
				Board.Add(Cell);
			}
		}
	}

	bool isCorrect(int i, int size)
	{
		return i > 0 && i < size + 1;
	}
	
	//if its around any location(cells)
	public bool isNeighbor(int desc, int target)
	{
		// desc and target are 0-based Board indexes, each shifted by one to read the 1-based
		// table.
		return Pos [(int)BoardSize] [desc + 1].Contains (target + 1);
	}

	//if its around selected cell
	public bool isSafeArea(int target)
	{
		// With nothing selected any cell may start a chain; otherwise the target must touch the
		// most recent pick.
		if (SelectedCells.Count > 0) {
			int lastTag = SelectedCells [SelectedCells.Count - 1];
			return Pos [(int)BoardSize] [lastTag + 1].Contains (target + 1);
		} else
			return true;
	}
	
	public bool isAlreadySelected(int ID)
	{
		return SelectedCells.Contains (ID);
	}
	
	public void AddToSelected(int ID)
	{
		// The first pick is always taken; picking a cell already in the chain cuts the chain back
		// to it; any other cell is added only if it touches the last one, and a cell that does not
		// is silently ignored.
		if (SelectedCells.Count == 0) {
						setSelectedCell (ID);			
				} else {
						if (isAlreadySelected (ID)) {
								removeFromSelection (ID);
								return;
						}
			
						if (isSafeArea (ID)) {						
								setSelectedCell (ID);					
						}
				}
	}

	void removeFromSelection(int iD)
	{
		// Pops from the end until the clicked cell and keeps it: with [0, 1, 5, 6] and a click on
		// 1, cells 6 and 5 lose their highlight and [0, 1] remains; clicking the last cell changes
		// nothing.
		for (int i = SelectedCells.Count - 1; i >= 0; i--) {
			if (!SelectedCells [i].Equals (iD)) {   
				Board [SelectedCells [i]].SetState (false);
				SelectedCells.RemoveAt (i);
			} else
				break;
		}
		ShowSelectedLetters ();
	}

	void setSelectedCell(int ID)
	{
		SelectedCells.Add(ID);
		Board [ID].SetState (true);
		
		ShowSelectedLetters ();
	}

	public void clearAllSelection()
	{
		SelectedCells.Clear();
		// Every cell is unhighlighted, not only the selected ones.
		for (int i = 0; i < Board.Count; i++) {
			Board [i].SetState (false);
		}
		ShowSelectedLetters ();
	}

	
	public void FillBoard(List<PGCube> word)
	{
		for (int i = 0; i < word.Count; i++) {
			CreateLetterFor(word[i], i);
		}
	}
	
	public void CreateLetterFor(PGCube cube, int ID)
	{
		// The letter becomes a child of Board[ID] at its local origin, so the board must be built
		// first and ID must be a valid index.
		GameObject prefab = GetLetterPrefabForSize (BoardSize);
		GameObject obj = GameObject.Instantiate (prefab);
		obj.transform.parent = Board [ID].transform;
		obj.transform.PGResetPosition ();
		PGLetter letter = obj.GetComponent<PGLetter> ();
		letter.Setup (cube, ID);
	}

	public GameObject GetLetterPrefabForSize(eBoardSize size)
	{		
		return PGVars.inst.pfLetters [(int)size - (int)eBoardSize.Board2x2]; //Board2x2 starts from 2 so starts from 0th index.
	}

	void Update()
	{
		if (PGSession.inst.isGameStarted)
		{
			if(PGSession.inst.GameType == eGameTypes.Adventure)
			{
				// Selection is checked only on release of the primary button, in Adventure games
				// after the session has started.
				if (Input.GetMouseButtonUp (0)) {
					CheckSelectedLetters();
				}
			}
		}
	}

	public void CheckSelectedLetters() {
			string word = GetSelectedWord();

			// An empty selection does nothing.
			if (word.Length > 0) {
				
				WordInfo info = PGSession.inst.CheckWord(word);
				
				if(!info.isExist){		//wrong					
					// Wrong word: each picked letter plays its error animation, and the sound is
					// delayed a little longer on iOS.
					for (int i = 0; i < SelectedCells.Count; i++) {
						Board [SelectedCells[i]].Letter.WrongAnim();
					}
					if(PGSettings.inst.SoundFX)
						TimedMethod((Application.platform == RuntimePlatform.IPhonePlayer ? 0.1f : 0.01f), () => {PGSceneManager.inst.WrongAS_Play();});
					
					clearAllSelection();
 				}else{
					PGSolverManager.inst.ForceUpdateWordTextMesh();
					// Right word: letter i flies to place i of solver slot info.Pos, each starting
					// 0.075 s after the one before.
					for (int i = 0; i < SelectedCells.Count; i++) {
						Board [SelectedCells[i]].Letter.ResetColor();
						Vector3 newPos = PGSolverManager.inst.GetPosition( info.Pos, i ) + new Vector3(0,0,-0.5f);
						Board [SelectedCells[i]].Letter.MoveAnimToPlace(info.Pos, i, newPos, i * 0.075f);
					}
					
					if(PGSettings.inst.SoundFX)
						TimedMethod(0.5f, ()=>{PGSceneManager.inst.SuccessAS_Play();});
					
					// WordFound reports whether this word finished the level.
					bool end = PGSession.inst.WordFound(word);
					
					// Start time of the last letter's move: a 4-letter word gives 4 × 0.075 = 0.3
					// s, so the remaining letters fall at 0.45 s; it has to be read before
					// clearAllSelection empties SelectedCells.
					float totalDelay = SelectedCells.Count * 0.075f;
					
					if(end)
					{
						ShowLevelCompleted(totalDelay);
					}else{
						TimedMethod(totalDelay + 0.15f, ()=>{
							FallDownLetters();
							PGSolverManager.inst.CheckBoardLetterisConnectable();
						});
					}	
					clearAllSelection();
				}
			}
	}

	public void ShowLevelCompleted(float totalDelay = 0)
	{		
		PGVars.inst.trLevelDetails.SetActive(false);
		if(!PGSession.inst.isSolvedBefore)
		{	
			// The bonus is read from the timer at solve time, while the texts only appear after
			// totalDelay.
			int bonus = PGSession.inst.GetBonusScore(PGTimer.inst.GetBonusSeconds());
			TimedMethod(totalDelay, ()=>{
				ShowScoreText(PGSession.inst.GetScoreforAktifLevel(), bonus);
				ShowCoin(PGSession.inst.GetCoinForLevel(PGSession.inst.AktifPackID));
			});
			
		}else{
			TimedMethod(totalDelay, ()=>{
				ShowAlreadyCompletedText(0);
			});
		}	
		// The solved event fires right away, before any text is shown.
		PGEvents.FireOnLevelSolved(PGSession.inst.AktifPackID, PGSession.inst.AktifLevelID);
		// The next level loads 1.2 s after totalDelay when the level was solved before and 2.1 s
		// after it otherwise; with totalDelay 0.3 that is 1.5 s or 2.4 s.
		TimedMethod((PGSession.inst.isSolvedBefore) ? 1.2f + totalDelay : 2.1f + totalDelay, ()=>{
			PGSession.inst.fromLevelSelect = false;
			PGSession.inst.LoadNextLevel();
		});
	}
	
	public void ShowAlreadyCompletedText(int v)
	{
		// Spawns the text prefab under the score text parent and starts its animation toward a
		// target; ShowCoin and ShowScoreText work the same way.
		GameObject go = GameObject.Instantiate(PGVars.inst.pfAlreadyCompleted);
		go.transform.parent = PGVars.inst.trScoreTextParent;
		PGAlreadyCompleted txt = go.GetComponent<PGAlreadyCompleted>();
		txt.StartAnim(PGVars.inst.trScoreTextTarget, v);
	}

	public void ShowCoin(int c)
	{
		GameObject go = GameObject.Instantiate(PGVars.inst.pfCoinEarnText);
		go.transform.parent = PGVars.inst.trScoreTextParent;
		PGEarnCoinText txt = go.GetComponent<PGEarnCoinText>();
		txt.StartAnim(PGVars.inst.trEarnCoinTextTarget, c);
	}

	
	public void ShowScoreText(int score, int bonusScore)
	{
		GameObject go = GameObject.Instantiate(PGVars.inst.pfScoreText);
		go.transform.parent = PGVars.inst.trScoreTextParent;
		PGScoreText txt = go.GetComponent<PGScoreText>();
		txt.StartAnim(PGVars.inst.trScoreTextTarget, score, bonusScore);
	}
	
	public string GetSelectedWord()
	{
		// Joins the picked cells' letters in selection order; an empty selection yields an empty
		// string.
		if (SelectedCells.Count > 0) {
			string selected = string.Empty;
			for (int i = 0; i < SelectedCells.Count; i++) {
				selected += Board [SelectedCells [i]].Letter.cube.letter.ToString ();
			}
			return selected;
		}else
			return string.Empty;
	}

	public void ShowSelectedLetters()
	{
		// With a selection, the picked text replaces the level details; with none, the details
		// return only while the level is not complete.
		if (SelectedCells.Count > 0) {
			PGVars.inst.goFBAskFriends.SetActive (false);
			PGVars.inst.SelectedLettersBG.gameObject.SetActive(true);
			PGVars.inst.trLevelDetails.SetActive(false);			
			PGVars.inst.tmSelectedLetters.text = GetSelectedWord ();
		} else {
			PGVars.inst.tmSelectedLetters.text = string.Empty;
			PGVars.inst.SelectedLettersBG.gameObject.SetActive(false);
			PGVars.inst.goFBAskFriends.SetActive (true);
			if(!PGSession.inst.CheckLevelIsCompleted())
			PGVars.inst.trLevelDetails.SetActive(true);
		}
	}

	public string GetLangCode()
	{
		return GetLangCode (PGSettings.inst.GameLanguage);
	}

	public string GetLangCode(eLanguage lang)
	{
		// Only English and Turkish have codes; any other language gives an empty string.
		switch (lang) {
		case eLanguage.English: return "EN";
		case eLanguage.Turkish: return "TR";
		default: return string.Empty;
		}
	}
	
	public void TimedMethod(float sec, System.Action action)
	{
		// Runs as a coroutine on this component, so pending actions are dropped if the board's
		// GameObject is deactivated or destroyed.
		StartCoroutine (_timedMethod (sec, action));
	}
	
	IEnumerator _timedMethod(float sec, System.Action action)
	{
		yield return new WaitForSeconds (sec);
		// A null action just waits and ends.
		if (action != null)
			action ();
	}
	
	//only calls method if given predicate answer is true
	public void TimedMethod(float sec, System.Func<bool> predicate, System.Action action)
	{
		StartCoroutine (_timedMethod (sec, predicate, action));
	}
	IEnumerator _timedMethod(float sec, System.Func<bool> predicate, System.Action action)
	{
		yield return new WaitForSeconds (sec);
		// The predicate is evaluated after the wait, not when scheduled, and must not be null.
		if (predicate ())
		if (action != null)
			action ();
	}
	
	public void FallDownLetters()
	{
		// Goes from the last cell back to the first, so the bottom row is handled first and the
		// top row last.
		for (int i = Board.Count - 1; i >= 0; i-- ) {
			if(Board[i].Letter)
			Board [i].Letter.FallDown ();
		}
	}

	public int DailyPuzzleReward(int Day)
	{
		// Days 1 to 5 map to reward indexes 0 to 4, so day 3 reads DailyPuzzleRewards[2]; any
		// other day earns 0.
		if (Day > 0 && Day < 6)
			return PGVars.inst.DailyPuzzleRewards [Day - 1];
		else
			return 0;
	}
}
