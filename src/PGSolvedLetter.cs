/*
 * Shows a solved letter tile that scales up with a bounce when created, then shows its character
 * and spawns a particle in front of it.
 */
using DG.Tweening;
using UnityEngine;

public class PGSolvedLetter : MonoBehaviour
{
    public TMPro.TextMeshPro tmText;

    private Transform _t;

    private void Awake()
    {
        _t = transform;
        // Runs in Awake, so PGSolverManager.inst must already exist to give LetterScale.
        Animate();
    }

    private void OnDestroy()
    {
        _t = null;
    }

    /// <summary>
    /// The particle gets z -1.3, so it is drawn in front of the tile.
    /// </summary>
    public void SetLetter(char c)
    {
        tmText.text = c.ToString();

        var obj = GameObject.Instantiate(PGVars.inst.pfSolvedParticle);
        obj.transform.position = _t.position;
        obj.transform.PGSetWorldPosZ(-1.3f);
    }

    public void Animate()
    {
        _t
            .DOScale(PGSolverManager.inst.LetterScale, .3f)
            .SetEase(DG.Tweening.Ease.OutBounce);
    }
}
