/*
 * Shows a floating label with a word's score plus any time bonus, plays a chain of tweens on it
 * and adds the total to the player's score. StartAnim must run after Awake has cached the
 * transform. It fills the texts and starts the tweens. When the last tween finishes, the label
 * destroys itself, passes its total to PGUserProgress.AddScore and spawns a word particle where it
 * stopped.
 */
using DG.Tweening;
using UnityEngine;

public class PGScoreText : MonoBehaviour
{
    public TMPro.TextMeshPro tmText;
    public TMPro.TextMeshPro tmBonusText;
    public TMPro.TextMeshPro tmPointText;

    public Transform target;
    public ulong Score = 0;

    private Transform _t;

    private void Awake()
    {
        _t = transform;
    }

    private void OnDestroy()
    {
        _t = null;
    }

    public void StartAnim(Transform _target, int score, int bonus)
    {
        target = _target;
        // Score and bonus are added as ints before the cast, so a score of 40 with a bonus of 12
        // shows and later adds 52.
        Score = (ulong) (score + bonus);
        tmText.text = Score + "";
        if (bonus <= 0)
        {
            tmBonusText.gameObject.SetActive(false);
        }
        else
        {
            tmBonusText.text = string.Format("+{0} " + PGLocalization.inst.GetString("TIMEBONUS"), bonus);
        }
        tmPointText.text = PGLocalization.inst.GetString("POINTS");
        DOAnim();
    }

    private void DOAnim()
    {
        // Each stage starts in the previous stage's OnComplete. The label scales to full size over
        // 0.7s. After a 0.5s wait it moves to local x -1.5 over 0.4s. After another 0.5s wait it
        // moves to the target and shrinks to 0.2 at the same time, both over 0.7s.
        _t
            .DOScale(new Vector3(1f, 1f, 1f), 0.7f)
            .OnComplete(() =>
            {
                _t
            .DOLocalMoveX(-1.5f, 0.4f).SetDelay(.5f)
            .OnComplete(() =>
            {
                // target.position is read when this callback runs, so the label flies to wherever
                // the target is at that moment.
                _t.DOMove(target.position, .7f).SetDelay(0.5f);
                _t
                .DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.7f).SetDelay(0.5f)
                .OnComplete(() =>
                {
                    // Unity's Destroy takes effect at the end of the frame, so the score add and
                    // the particle spawn below still run and can still read _t.position.
                    Destroy(gameObject);
                    PGUserProgress.inst.AddScore(new PGLong(Score));
                    Instantiate(PGVars.inst.pfWordParticle, new Vector3(_t.position.x, _t.position.y, -2f), Quaternion.identity);
                });
            });
            });
    }
}
