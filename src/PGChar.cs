/*
 * Pairs one character of a word with a hint-used flag.
 */
using UnityEngine;

public class PGChar {
	public char Char;
	public bool HintUsed;

	public PGChar(char _char, bool hint)
	{
		Char = _char;
		HintUsed = hint;
	}
}
