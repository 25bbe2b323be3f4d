using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads the logged-in player's Facebook picture into PGVars.inst.sFacebookSprite.
/// </summary>
public class PGAvatarLoad : MonoBehaviour
{
	public static PGAvatarLoad inst = null;

	public int AvatarSize = 200;

	void Awake()
	{
		inst = this;
	}

	void OnDestroy()
	{
		inst = null;
	}

	/// <summary>
	/// fireChange: raise the settings' avatar change once the picture is in, so shown avatars
	/// swap to it. Nothing happens without a Facebook user id.
	/// </summary>
	public void LoadPlayerAvatar(bool fireChange)
	{
		if (string.IsNullOrEmpty(PGSettings.inst.FBUserID))
			return;
		StartCoroutine(download(PGSettings.inst.FBUserID, fireChange));
	}

	IEnumerator download(string FBID, bool fireChange)
	{
		WWW www = new WWW(string.Format("https://graph.facebook.com/{0}/picture?type=square&width={1}&height={1}", FBID, AvatarSize));
		yield return www;

		Texture2D texture = www.texture;
		if (string.IsNullOrEmpty(www.error) && texture != null)
		{
			PGVars.inst.sFacebookSprite = PGUtils.MakeSprite(texture);
			if (fireChange)
				PGSettings.inst.FireAvatarChange();
		}
		else
			_D.Log("Error on loading player avatar " + www.error, false);
		www.Dispose();
	}
}
