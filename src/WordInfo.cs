/*
 * Word check result: whether it was found, plus index Pos used for placement.
 */
using UnityEngine;

public struct WordInfo {
	public int Pos;
	public bool isExist;

	public WordInfo(int pos, bool varmi)
	{
		Pos = pos;
		isExist = varmi;
	}
}
