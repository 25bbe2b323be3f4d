/*
 * Parses a JSON reply string into a success flag plus either an unpacked data dictionary or a
 * plain response string, or else an error code and message.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class PWSResponse  {
	public bool isSuccess;

	public Dictionary<string, object> data;

	public string response;
	public string ErrorMsg;
	public int ErrorCode=-1;

	public string innerText=string.Empty;

	public PWSResponse(string jData,bool eData=true)
	{
		innerText=jData;
		// Only a string whose first character is a brace is parsed; otherwise isSuccess stays
		// false and ErrorCode stays -1.
		if(!jData.StartsWith("{"))
		{
			_D.Log(jData);
			_D.Log("PWSResponse isnot valid Json format");
			return;
		}

		Dictionary<string, object> dict  = (Dictionary<string, object>)Json.Deserialize(jData);

		if(dict.ContainsKey("success"))
		{
			isSuccess = true;
			Dictionary<string,object> success =(Dictionary<string, object>)dict["success"];
			if( success.ContainsKey("data"))
			{
				// The data value is passed through PWS.UnPack and the result parsed again as a
				// JSON object.
				string da_s = PWS.UnPack(success["data"].ToString());

				data =(Dictionary<string,object>) Json.Deserialize(da_s);
			}
				
			else if(success.ContainsKey("response"))
			{
				data= null;
				response=success["response"].ToString();
			}
		}
		
		else
		{
			isSuccess=false;
			if(dict.ContainsKey("error"))
			{
				Dictionary<string,object> er =(Dictionary<string, object>)dict["error"];

				ErrorCode = int.Parse(er["code"].ToString());
				ErrorMsg = er["message"].ToString();
			}
		}
		
	}
}
