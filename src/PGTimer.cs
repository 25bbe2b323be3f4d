/*
 * Countdown timer run from Update: the time left is the configured count minus the time since
 * start, plus the time spent paused. Start, pause, resume, stop and reset each raise their own
 * event. Every tenth frame OnTimerUpdate reports the rounded time left if it has changed, and
 * reaching zero stops the timer and raises OnTimerFinised.
 */
using UnityEngine;
using System;

/// <summary>
/// Countdown timer
/// </summary>
public class PGTimer : MonoBehaviour
{
	public static PGTimer inst = null;

	/// <summary>
	/// Reset copies this value into CountDownSeconds; StartTimer(int) overwrites it first.
	/// </summary>
	public int _CountDownSeconds;
	private int CountDownSeconds = 90;
	private float startTime;
    private float restSeconds;
    private int roundedRestSeconds;
	
	private float elapsedSeconds;		

	public event System.Action OnTimerStart;
	public event System.Action OnTimerPaused;
	public event System.Action OnTimerResumed;	
	public event System.Action OnTimerReset;
	public event System.Action OnTimerStop;	
	public event System.Action<int> OnTimerUpdate;		
	public event System.Action OnTimerFinised;
	bool aktif;
	float PauseSec;
	float PauseDiff;
	public bool Paused;
			
	void Awake()			
	{
		inst = this;	
	}
	
	public void PauseIfActive()
	{
		if (aktif)	
		{
			PauseTimer();
		}
	}
	
	public void ResumeIfActive()
	{
		if (Paused) 
		{
			ResumeTimer();
		}
	}
	
	public void PauseTimer()
	{
		aktif = false;
		Paused = true;
		PauseSec = Time.time;
		if (OnTimerPaused != null)
			OnTimerPaused();		
	}
	
	public void ResumeTimer()
	{
		aktif = true;
		Paused = false;
		// Pauses add up: a 3 second and a 2 second pause make PauseDiff 5, which moves the end 5
		// seconds later.
		PauseDiff += (Time.time - PauseSec);
		if (OnTimerResumed != null)
			OnTimerResumed();			
	}
	
	public void Reset()
	{
		// Reset leaves aktif unchanged; StartTimer and StopTimer set it after calling Reset.
		Paused = false;
		PauseDiff = 0;
		startTime = Time.time;
		CountDownSeconds = _CountDownSeconds;
		roundedRestSeconds = 0;
		if (OnTimerReset != null)
			OnTimerReset();
	}
	
	public void StartTimer(int sec)
	{
        
        // Zero or negative seconds stop the timer instead of starting it.
        if(sec > 0 )
        {
            _CountDownSeconds = sec;
	        StartTimer();	
        }
        else
        {
            StopTimer();
        }
	}
	
    int lastReportedSecond;
	public void StartTimer()
	{
		// Does nothing while running or while the session flags a level reset, so a running
		// countdown is never restarted here.
		if (aktif)
			return;
		if (PGSession.inst.isLevelReseted)
			return;
		Reset();
		aktif = true;
        if (OnTimerStart != null)
			OnTimerStart();
	}
	
	public void StopTimer()
	{
		Reset();
		aktif = false;		
		if (OnTimerStop != null)
			OnTimerStop();		
	}		
	
	void Update()
	{
		if (aktif)
		{
			elapsedSeconds = (Time.time - startTime);
            restSeconds = CountDownSeconds - elapsedSeconds + PauseDiff;
            // With 90 seconds, 30.2 elapsed and no pauses, 59.8 rounds up to 60, so zero is
            // reached only once the time has fully run out.
            roundedRestSeconds = Mathf.CeilToInt(restSeconds);
			if ((Time.frameCount % 10) == 0)// update every 10 frames
			{
				if (OnTimerUpdate != null)
				{
					if (lastReportedSecond != roundedRestSeconds)
					{
						lastReportedSecond = roundedRestSeconds;
						OnTimerUpdate(roundedRestSeconds);
					}
				}
			}
			// Checked on every frame, not only on reporting frames; StopTimer runs first, so
			// OnTimerStop fires before OnTimerFinised.
			if (roundedRestSeconds <= 0)			
            {
				StopTimer();
				if (OnTimerFinised != null)
					OnTimerFinised();
			}
		} 
	}		
	
	/// <summary>
	/// Returns the last computed time left, floored at 0; StopTimer's Reset sets it to 0, so it
	/// stays 0 until Update runs again.
	/// </summary>
	public int GetBonusSeconds()
	{
		if (roundedRestSeconds > 0)
			return roundedRestSeconds;
		else
			return 0;
	}
}
