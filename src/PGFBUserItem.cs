/*
 * A leaderboard row for one Facebook user. Setup fills the name, score, rank and progress labels
 * and builds the picture URL. The avatar downloads right away if the row is active, or later when
 * it becomes visible, and a successful download becomes a sprite on a child of AvatarParent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class PGFBUserItem : MonoBehaviour {

	public Transform AvatarParent;
	public PGTextMesh tmName;
	public TextMeshPro tmScore;
	public TextMeshPro tmProgress;
	public TextMeshPro tmOrder;

	GameObject _g;
	Transform _t;

	bool isAvatarLoaded = false;
	bool Loading = false;
	string URL;

	void Awake(){
		_g = gameObject;
		_t = transform;
	}
	void OnDestroy(){
		_g = null;
		_t = null;
	}

	public void Setup(string FBID,string _name , int _score , int _order,int levelID,int PackID){
		tmName.text = _name;
		tmScore.text = _score.ToString ();
		tmOrder.text = _order.ToString ();
		// Graph API picture URL for the given FBID, asking for a 100 by 100 square image.
		URL = string.Format("https://graph.facebook.com/{0}/picture?type=square&width=100&height=100",FBID);
		levelID = PGSession.inst.ClampLastLevel (PackID,levelID);
		if (levelID > 0 && PackID > 0) {
			// Shows the level, then the pack as a square; for example, level 5 in PackID 3 gives
			// "5 - (4x4)" with a smaller x.
			tmProgress.text = string.Format ("{1} - ({2}<size=2.8>x</size>{2})", string.Empty, levelID, PackID + 1);
		} else
			tmProgress.text = string.Empty;
		// Rank 1 alone gets a pfTac instance, parented to the row at a fixed local offset and
		// rotated 45 degrees.
		if (_order == 1) {
			GameObject cr = Instantiate (PGVars.inst.pfTac);
			cr.transform.SetParent (transform);
			cr.transform.PGSetLocalPos (-2.8f, 0.64f, -0.48f);
			cr.transform.localEulerAngles = new Vector3 (0f, 0f, 45f);
		} 

		if (gameObject.activeInHierarchy && !isAvatarLoaded) {
			LoadAvatar (URL);
		}
	}

	void OnBecameVisible(){
		// Loading stays true once a download has started, so becoming visible again does not start
		// another.
		if(!isAvatarLoaded && !Loading)
			LoadAvatar (URL);
	}

	public void MakeSprite(Texture2D tex){
		isAvatarLoaded = true;
		// The sprite uses the whole texture, a centred pivot and 100 pixels per unit. Old children
		// of AvatarParent are destroyed before the new one is added.
		Sprite sp = Sprite.Create (tex,new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 100.0f);
		AvatarParent.PGDestroyAllChilds ();
		GameObject av = new GameObject ("avatar");
		SpriteRenderer sr = av.AddComponent<SpriteRenderer> ();
		sr.sprite = sp;
		av.transform.SetParent (AvatarParent);
		av.transform.localScale = PGVector3.Same (1.45f);
		av.transform.PGSetLocalPos (Vector3.zero);
	}

	public void LoadAvatar(string url){
		Loading = true;
		StartCoroutine (loadtext (url));
	}

	IEnumerator loadtext(string url){
		WWW www = new WWW (url);
		yield return www;
		Texture2D texture = www.texture;
		// Accepts the download only if there is no error, the texture exists and its width is at
		// least 30 pixels; otherwise the error is logged and no sprite is made.
		if (string.IsNullOrEmpty (www.error) && texture != null && texture.width >= 30) {
			MakeSprite (texture);
		} else
			_D.Log ("Error on loading avatar"+www.error, false);
		www.Dispose ();
	}
}
