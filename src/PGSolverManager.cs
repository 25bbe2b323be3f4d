/*
 * Shows the current level's answer words as a row of dot placeholders in one TextMeshPro, and
 * spawns letter objects over single dots as letters are revealed. Setup clears old state, stores
 * the words and rebuilds the dot text. OpenLetter then maps a word and letter index to a character
 * position in that text and records the pair so it is never spawned twice. ShowUsedHints replays
 * the session's hint map through OpenLetter, and a separate check on 3x3 boards shows a one-time
 * message when an unsolved word's letters are not all on the board.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

/// <summary>
/// One revealed letter, identified by its word index and its letter index within that word.
/// </summary>
public class SolvedLetter
{
	public int Word;
	public int Letter;
}

public class PGSolverManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
	/// </summary>
	public static PGSolverManager inst = null;
	
	void Awake()
	{
		inst = this;
	}	
		
	void OnDestroy()
	{
		inst = null;
	}		
		
	public Transform Container;
	public List<string> words = new List<string>();
	/// <summary>
	/// Opened (word, letter) pairs, scanned by isLetterOpened before anything is spawned.
	/// </summary>
	public List<SolvedLetter> letters = new List<SolvedLetter>();
	public TextMeshPro tmWords;
	/// <summary>
	/// Spawned letter objects, kept in the same order as letters because OpenLetter appends to
	/// both.
	/// </summary>
	public List<GameObject> OpenedLetters = new List<GameObject>();
	int aktifPackID;
	
	string spaceConst = " ";
	
	public Vector3 LetterScale;
	
	/// <summary>
	/// Walks from the end backwards, destroys each object and then empties the list; the letters
	/// records are cleared separately by Setup.
	/// </summary>
	public void DestroyOpenedLetters()
	{
		for (int i = OpenedLetters.Count - 1;i > -1;i--)
		{
			Destroy(OpenedLetters[i]);	
		}
		OpenedLetters.Clear();		
	}
	
	public void  ForceUpdateWordTextMesh () {
	}
	
	/// <summary>
	/// Turns a word and letter index into a character index in the text built by UpdateWordList,
	/// then shifts that character's position by -0.3 on z. Each earlier word adds its length plus
	/// one separator: with "CAT" and "HORSE", word 1 and idx 2 give 3 + 1 + 2 = 6, the third dot of
	/// the second word.
	/// </summary>
	public Vector3 GetPosition(int word, int idx)
	{
		int charidx = 0;
		int spaceConstLen = 0;
		if (word > 0)// if not first word
			spaceConstLen = spaceConst.Length;
		for (int w = 0;w < word;w++)
		{
			charidx += words[w].Length + spaceConstLen;
		}
		charidx += idx;
		return tmWords.GetCharPosition(charidx) + new Vector3(0, 0, -0.3f);		
	}
	
	/// <summary>
	/// Order matters: old records and objects go first, then the words are replaced and the dot
	/// text rebuilt, so later GetPosition calls index the new words.
	/// </summary>
	public void Setup(int packID, string[] _words)
	{
		letters.Clear();
		DestroyOpenedLetters();
		
		aktifPackID = packID;
		words.Clear();
		words.AddRange(_words);		
		UpdateWordList();
		LetterScale = GetLetterScaleForPack(packID);
	}
	
	/// <summary>
	/// The session hints map a word index to a set of letter indices; each pair is opened, and
	/// pairs already open are skipped inside OpenLetter.
	/// </summary>
	public void ShowUsedHints()
	{
		ForceUpdateWordTextMesh();
		if (PGSession.inst.Hints.Keys.Count > 0)
		{			
			foreach(var item in PGSession.inst.Hints)
			{
				foreach (int li in item.Value)
				{
					OpenLetter(item.Key, li);
				}
			}
		}				
	}
	
	/// <summary>
	/// Builds one bullet per letter with a single space between words and none after the last, so
	/// "CAT" and "HORSE" give three dots, a space and five dots.
	/// </summary>
	public void UpdateWordList()
	{
		string wlist = string.Empty;
		for (int i = 0;i < words.Count;i++)
		{
			string _word = string.Empty;
			//Build dots
			_word += "•".PGRepeat(words[i].Length);
			if (i < (words.Count - 1))			
				_word += spaceConst;
			wlist += _word;
		}
		tmWords.text = wlist;				
	}	
	
	/// <summary>
	/// Reads the real character from words; an index outside words or outside the word throws.
	/// </summary>
	public void OpenLetter(int w, int i)
	{
		OpenLetter(words[w][i], w, i);
	}		
			
	public void OpenLetter(char c, int word, int letter)
	{
		// Repeat calls for the same pair return early, so each pair gets at most one object.
		if (isLetterOpened(word, letter))
			return;
		GameObject _obj = Instantiate(PGVars.inst.pfLetter);
		// Parented under this manager, so the spawned letters follow its transform.
		_obj.transform.parent = this.transform;
		_obj.transform.position = GetPosition(word, letter);
		_obj.transform.localScale = PGVector3.Same(0.35f);
		PGSolvedLetter _sl = _obj.GetComponent<PGSolvedLetter>();
		_sl.SetLetter(c);
		SolvedLetter _solved = new SolvedLetter(){Letter = letter, Word = word};
		letters.Add(_solved);
		OpenedLetters.Add(_obj);
	}					
		
	/// <summary>
	/// Pack 1 gets 0.66 and pack 2 gets 0.533; packs 3, 4 and any other ID fall back to 0.35.
	/// </summary>
	Vector3 GetLetterScaleForPack(int packID)
	{
		switch(packID)
		{
			case 1: 
				return PGVector3.Same(0.66f);
			case 2:
				return PGVector3.Same(0.533f);
			case 3:
			case 4:
				return PGVector3.Same(0.35f);				
		}
		return PGVector3.Same(0.35f);
	}
	
	/// <summary>
	/// Linear scan over the recorded pairs, so the cost grows with the number of opened letters.
	/// </summary>
	public bool isLetterOpened(int word, int letter)
	{
		for (int i = 0;i < letters.Count;i++)
		{
			if (letters[i].Word == word && letters[i].Letter == letter)
			{
				return true;
			}
		}
		return false;
	}					
	
	/// <summary>
	/// Runs only on 3x3 boards, and stops for good once the PlayerPrefs key wrongordermsg holds 1,
	/// which the message's last callback sets.
	/// </summary>
	public void CheckBoardLetterisConnectable()
	{
		if (PGBoard.inst.BoardSize != eBoardSize.Board3x3)
			return;
		int done = PlayerPrefs.GetInt("wrongordermsg", 0);
		if (done == 1)
			return;
		// Counts every session word, solved or not, so it stays equal to the word index that
		// CheckCellIDs expects.
		int w = 0;
		bool correct = true;
		PGSession.inst.Words.PGEach(c => {
			if (!c.solved)
			{
				for (int i = 0;i < c.Name.Length;i++)
				{
					if (!CheckCellIDs(w, i))
					{
						correct = false;
						// Leaves only the letter loop; the remaining words are still visited, but
						// correct stays false.
						break;
					}
				}
			}
			w++;
		});	
		if (!correct)
		{
			ShowWrongOrderWindow();
		}					
	}				
	
	/// <summary>
	/// True when some filled cell holds a letter whose cube position X equals word and Y equals
	/// letter; the CellID found only serves as a found flag.
	/// </summary>
	public bool CheckCellIDs(int word, int letter)
	{
		int id = -1;
		foreach(var cell in PGBoard.inst.Board)
		{
			if (cell.isFilled && cell.Letter.cube.pos.X == word && cell.Letter.cube.pos.Y == letter)
			{
				id = cell.CellID;
				break;
			}
		}
		return id > -1;
	}	
	
	public void ShowWrongOrderWindow()
	{
		// The message appears after a one second delay scheduled through the board's TimedMethod.
		PGBoard.inst.TimedMethod(1.0f, delegate () {
			PGMessageBoxManager.inst.ShowMessage("Word Puzzle", PGLocalization.inst.GetString("WRONGORDER"), true, true, false,"OK", PGLocalization.inst.GetString("DONTSHOWA") , null, delegate() {
				PlayerPrefs.SetInt("wrongordermsg", 1);
			});		
		});				
	}
	
	public void CheckAllWordsOpened()
	{
	}
}
