/*
 * Pairs an error message with the URL whose request produced it.
 */
using UnityEngine;


public class PWSError  {
	public string error;
	public string url;

	public PWSError(string _error, string _url)
	{
		error = _error;
		url = _url;
	}
}
