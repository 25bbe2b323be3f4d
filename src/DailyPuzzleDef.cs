/// <summary>
/// One day's puzzle: the word to find and the letters offered.
/// </summary>
public class DailyPuzzleDef
{
	public string word;
	public string letters;
}
