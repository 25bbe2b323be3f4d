/// <summary>
/// Upper limit on the number of letters in a word.
/// </summary>
public static class PGConfig {
	//number of letter limitation
	public static int MAX_WORDLENGTH = 10;
}
