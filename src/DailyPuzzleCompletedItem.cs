using UnityEngine;

/// <summary>
/// The day shown in the daily puzzle's reward pop-up.
/// </summary>
public class DailyPuzzleCompletedItem : MonoBehaviour
{
}
