/*
 * Holds a word's text, solved flag and one PGChar per character, in the name's order. Hint indexes
 * mark characters as revealed, either at construction or later through UpdateHintList.
 */
using System.Collections.Generic;
using UnityEngine;

public class PGWord {
	public string Name;
	public bool solved;
	public List<PGChar> Letters 		= new List<PGChar>();

	public PGWord(string name)
	{
		Name = name;
		solved = false;
		Letters.Clear ();
		Letters.AddRange (GetPGChar(name));
	}
	public PGWord(string name, bool _solved)
	{
		Name = name;
		solved = _solved;
		Letters.Clear ();
		Letters.AddRange (GetPGChar(name));
	}

	//for advanture
	public PGWord(string name, bool _solved, List<int> hints)
	{
		Name = name;
		solved = _solved;
		Letters.Clear ();
		Letters.AddRange (GetPGChar(name, hints));
	}

	public void SetSolved()
	{
		solved = true;
	}

	public List<PGChar> GetPGChar(string word)
	{
		List<PGChar> chars = new List<PGChar>();
		for (int i = 0; i < word.Length; i++) {
			PGChar c = new PGChar(word[i], false);
			chars.Add(c);
		}
		return chars;
	}

	public List<PGChar> GetPGChar(string word, List<int> hints)
	{
		List<PGChar> chars = new List<PGChar>();
		for (int i = 0; i < word.Length; i++) {
			PGChar c = new PGChar(word[i], false);
			chars.Add(c);
		}

		// Hints are 0-based character positions: for "CAT" with hints {0, 2}, C and T are marked;
		// an index outside the word throws, and repeats are harmless.
		for(int i = 0; i < hints.Count; i++)
		{
			int n = hints[i];
			chars[n].HintUsed = true;
		}

		return chars;
	}

	public void UpdateHintList(List<int> hints)
	{
		for(int i = 0; i < hints.Count; i++)
		{
			int n = hints[i];
			Letters[n].HintUsed = true;
		}
	}
}
