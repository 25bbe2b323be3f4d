/*
 * Pulses the tk2d sprite's alpha between full opacity and about 0.35 while active; activity starts
 * from playAwake, and speed sets the rate per second.
 */
using UnityEngine;

public class PGSpriteOpacOnOff : MonoBehaviour
{
	public tk2dBaseSprite _s;
	private bool aktif;
	public float speed;
	public bool playAwake = true;
	
	private float alpha = 1.0f,dir = 1;
	
	void Awake ()
	{
		if ( _s == null )
			_s = GetComponent<tk2dBaseSprite>() ;
		aktif = playAwake;
	}
	
	void Update ()
	{
		if (aktif)
		{
			alpha = Mathf.Clamp01( alpha + Time.deltaTime * speed * dir );

			// Clamp01 makes alpha land on exactly 1 at the top, so this equality check reliably
			// turns the fade downward.
			if ( alpha == 1 )
				dir = -1 ;
			else if ( alpha <= 0.35f )
				dir = 1 ;

			_s.color = _s.color.PGColorNewAlpha ( alpha ) ;
		}
	}
}
