using UnityEngine;
using DG.Tweening;
using TMPro;

/// <summary>
/// The "already completed" text a replayed level shows: it grows, flies to the target while
/// shrinking, and is destroyed.
/// </summary>
public class PGAlreadyCompleted : MonoBehaviour {

	public TextMeshPro tmText;
	public Transform target;

	Transform _t;

	void Awake(){
		_t = transform;
	}
	void OnDestroy(){
		_t = null;
	}

	// v is not shown: a replay earns nothing (the board passes 0).
	public void StartAnim(Transform _target,int v){
		target = _target;
		tmText.text = PGLocalization.inst.GetString ("ALREADYCOMPLETED");
		DOAnim ();
	}

	/// <summary>
	/// 0.3 s grow, then after 0.5 s a 0.7 s move and shrink together, 1.5 s in all.
	/// </summary>
	void DOAnim(){
		_t.DOScale (new Vector3 (1f, 1f, 1f), 0.3f)
			.OnComplete(()=>{
				_t.DOMove(target.position,0.7f)
					.SetDelay(0.5f);
				_t.DOScale (new Vector3 (0.2f, 0.2f, 0.2f), 0.7f)
					.SetDelay(0.5f)
					.OnComplete(()=>{
						Destroy(gameObject);
					});
			});
	}

}
