/*
 * Pairs a raw data string with the URL it came from.
 */
using UnityEngine;


public class PWSData  {
	public string rawData;
	public string requestedUrl;

	public PWSData(string _data, string _url)
	{
		rawData = _data;
		requestedUrl = _url;
	}
}
