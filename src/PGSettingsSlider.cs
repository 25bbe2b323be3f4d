/*
 * Swaps a settings icon between off, half and on as a tk2d scrollbar moves, and plays a sample
 * success sound on request.
 */
using UnityEngine;

public class PGSettingsSlider : MonoBehaviour
{
    private GameObject _g;
    private Transform _t;
    public bool ChangeIcon = false;

    public TMPro.TextMeshPro tmIcon;
    public string OnIcon;
    public string HalfIcon;
    public string OffIcon;

    private void Awake()
    {
        _g = gameObject;
        _t = transform;
    }

    private void OnDestroy()
    {
        _g = null;
        _t = null;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// 0 or less shows the off icon, above 0.35 and below 0.65 shows half, and above 0.65 shows on.
    /// Other values, such as 0.2 or exactly 0.65, leave the current icon unchanged.
    /// </summary>
    public void OnScrollbarChange(tk2dUIScrollbar sbar)
    {
        if (ChangeIcon)
        {
            if (sbar.Value <= 0f)
            {
                tmIcon.text = OffIcon;
            }
            else if (sbar.Value > 0.35f && sbar.Value < 0.65f)
            {
                tmIcon.text = HalfIcon;
            }
            else if (sbar.Value > 0.65f)
            {
                tmIcon.text = OnIcon;
            }
        }
    }

    public void PlaySample()
    {
        PGSceneManager.inst.SuccessAS_Play();
    }
}
