/*
 * Shows a startup screen that hands over to the Main scene. Two seconds after Start it loads that
 * scene asynchronously and, once loading nears the end, fades its own background out. Download
 * progress events from PWS drive a progress bar that is switched on by the first event.
 */
using System;
using System.Collections;
using System.IO;
using DG.Tweening;
using tk2dRuntime.TileMap;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PGDBUpdater : MonoBehaviour
{
	public static PGDBUpdater inst = null;
	private const string dbFile = "wpd.pds";
	public PGMultiAlphaTween multiAlpha;
	public tk2dBaseSprite sBG;
	private string fileURL;
	private string fileMD5;
	public tk2dUIProgressBar pbar;
	public TMPro.TextMeshPro tmProgress;

	void Awake()
	{
		// Subscribed here and removed in OnDestroy, so the static event stops calling this updater
		// once it is destroyed.
		PWS.OnDownloadProgress += PWS_OnDownloadProgress;
		inst = this;
	}

	void OnDestroy()
	{
		PWS.OnDownloadProgress -= PWS_OnDownloadProgress;
		inst = null;
	}

	void Start()
	{
		Invoke("Check", 2);
	}

	void PWS_OnDownloadProgress (float v)
	{
		if(!pbar.gameObject.activeSelf)
			pbar.gameObject.SetActive(true);
		pbar.Value = v;
	}

	public void Check()
	{
		LoadMainScene ();
	}
	
	//downloads latest db
	void DownloadNewDB()
	{
		PWS.inst.DownloadFile(fileURL, (p) => {			//to temp
			string MD5 = PGUtils.MD5CheckSum(p);
			Debug.Log("MD5 check " + MD5 + " org: " + fileMD5);
					if(MD5.Equals(fileMD5))
					{
						string dbpath = Path.Combine(Application.persistentDataPath, dbFile);	//moving it from temp
						Debug.Log("dbpath:" + dbpath);
						File.Delete(dbpath);
						Debug.Log("deleted:" + dbpath);
						File.Move(p, dbpath);
						Debug.Log("moved:" + p + " -> " + dbpath);
						Debug.Log("DB update completed..");
						LoadMainScene();
					}else{			
						_D.Log("MD5 check is failed.");
						File.Delete(p);
						LoadMainScene();
					}
				}, () => {	//failed
			_D.Log("DB file download is failed.");
			LoadMainScene();
		});
	}

	void LoadMainScene()
	{
		StartCoroutine(_loadMainScene());
	}
	
	IEnumerator _loadMainScene()
	{
		_D.Log("Loading Main Scene");
		AsyncOperation async = SceneManager.LoadSceneAsync("Main");
		// Async progress stays at 0.9 until the scene activates, so the loop leaves there and
		// starts the fade without waiting for isDone.
		while (!async.isDone) {
			// [0, 0.9] > [0, 1]
			if (async.progress >= 0.9f)
				break;
			yield return null;
		}
		FadeBG();
	}
	
	void FadeBG()
	{
		multiAlpha.Execute ();
		// The background fades over 0.5 s, starting 0.8 s after the alpha tweens, and its object
		// is deactivated once transparent.
		sBG.DOFade (0, 0.5f).SetDelay (0.8f).OnComplete(()=> {sBG.gameObject.SetActive(false);});
	}
}
