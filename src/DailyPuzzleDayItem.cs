using UnityEngine;

/// <summary>
/// One day of the daily puzzle's streak, shown as past (played), current (today) or future.
/// </summary>
public class DailyPuzzleDayItem : MonoBehaviour
{
	public GameObject goPast;
	public GameObject goCurrent;
	public GameObject goFuture;

	public void SetPast()
	{
		SetState(true, false, false);
	}

	public void SetCurrent()
	{
		SetState(false, true, false);
	}

	public void SetFuture()
	{
		SetState(false, false, true);
	}

	void SetState(bool past, bool current, bool future)
	{
		goPast.SetActive(past);
		goCurrent.SetActive(current);
		goFuture.SetActive(future);
	}
}
