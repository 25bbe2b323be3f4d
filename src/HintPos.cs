/// <summary>
/// Pairs a word index with a letter index, both set by the constructor.
/// </summary>
public struct HintPos
{
	public int word;
	public int letter;

	public HintPos(int _word, int _letter)
	{
		word = _word;
		letter = _letter;
	}
}
