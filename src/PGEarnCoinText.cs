/*
 * A coin reward label that shows an amount, flies to a target transform and credits the coins when
 * it arrives.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class PGEarnCoinText : MonoBehaviour {

	public TextMeshPro tmText;
	public Transform target;
	public int Coin;

	Transform _t;

	void Awake(){
		_t = transform;
	}
	void OnDestroy(){
		_t = null;
	}

	public void StartAnim(Transform _target,int coin){
		target = _target;
		Coin = coin;
		tmText.text = Coin.ToString ();
		DOAnim ();
	}

	/// <summary>
	/// Timeline: wait 1.3 s and scale to 1 over 0.3 s, then wait 0.5 s and move and shrink to 0.2
	/// together over 0.7 s, 2.8 s in all. Coins are added only when the shrink finishes.
	/// </summary>
	void DOAnim(){
		_t.DOScale (new Vector3 (1f, 1f, 1f), 0.3f)
			.SetDelay(1.3f)
			.OnComplete(()=>{
				_t.DOMove(target.position,0.7f)
					.SetDelay(0.5f);
				_t.DOScale (new Vector3 (0.2f, 0.2f, 0.2f), 0.7f)
					.SetDelay(0.5f)
					.OnComplete(()=>{
						Destroy(gameObject);
						PGUserProgress.inst.AddCoin(Coin,false);
						Instantiate(PGVars.inst.pfWordParticle,new Vector3(_t.position.x,_t.position.y,-2f),Quaternion.identity);
					});
			});

	}

}
