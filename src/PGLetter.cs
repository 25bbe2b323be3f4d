/*
 * Drives one letter tile on the board grid. Setup binds the tile to a PGCell in PGBoard.inst.Board
 * and shows its letter; SetActive and ResetColor switch between the normal and selected colors
 * taken from PGVars. FallDown and MoveTo pass the tile from cell to cell, keeping each cell's
 * isFilled and Letter in step with Owner. MoveAnimToPlace detaches the tile and flies it to a
 * target point; once it arrives, it reports the letter to PGSolverManager and destroys the tile.
 */
using CYVOLIO;
using UnityEngine;
using DG.Tweening;

#region FAKE_FLOAT_CLASS
public class PGLetter : MonoBehaviour
{
    #region VARIABLES

    public PGCell Owner;
    public TMPro.TextMeshPro tmText;
    public tk2dBaseSprite sprite;
    public PGCube cube;
    public Color NormalColor;
    public Color NormalTextColor;
    public Color SelectedColor;
    public Color SelectedTextColor;
    public TMPro.TextMeshPro tmDebug;
    Transform _t;
    public bool isSelected;
    /// <summary>
    /// Read through the owning cell, so it throws while Owner is null, as it is after BreakOwner.
    /// The ID is one-based, hence the -1 wherever it indexes the board.
    /// </summary>
    public int CellID { get { return Owner.CellID; } }

    #endregion

    #region METHODS

    void Awake()
    {
        // The transform is cached before Animate because the scale tween runs on _t.
        _t = transform;
        Animate();
        // These PGVars colors replace whatever was set in the inspector for these four fields.
        NormalColor = PGVars.inst.NormalBGColor;
        SelectedColor = PGVars.inst.selectedBGColor;
        NormalTextColor = PGVars.inst.NormalTextColor;
        SelectedTextColor = PGVars.inst.selectedTextColor;
    }

    void OnDestroy()
    {
        _t = null;
    }

    public void Animate()
    {
        _t.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
    }

    public void SetActive(bool value)
    {
        // Selecting colors the tile, stops the Wrong animation, clears any rotation it left behind
        // and plays Scale. Deselecting only restores the colors.
        tmText.color = value ? SelectedTextColor : NormalTextColor;
        sprite.color = value ? SelectedColor : NormalColor;
        if(value)
        {
            GetComponent<Animation>().Stop("Wrong");
            ResetRot();
            TouchAnim();
        }
    }

    public void ResetColor()
    {
        tmText.color = NormalTextColor;
        sprite.color = NormalColor;
    }

    void ResetRot()
    {
        transform.localEulerAngles = Vector3.zero;
    }

    public void FallDownByUseHint()
    {
        PGBoard.inst.TimedMethod(0.6f, () =>
        {
            // After 0.6 seconds the tile spins half a turn, flattens and drops 15 units. Its cell
            // link is left as it is and the object is not destroyed.
            _t.DORotate(new Vector3(0, 0, -180), 0.5f, RotateMode.LocalAxisAdd);
            _t.DOScale(new Vector3(0,0,.1f), 1f);
            _t.DOLocalMoveY(-15, 1f).OnComplete(()=> {

            });
        });
    }

    public void FallDown()
    {
        int bsize = (int)PGBoard.inst.BoardSize;
        int min = 1;
        int max = bsize * bsize;
        // Cells are numbered row by row from 1, so adding bsize steps one row down. Example: with
        // bsize 5 and CellID 3, the loop checks cells 8, 13, 18 and 23, moves into each empty one,
        // and stops at the first filled cell or once past 25.
        for (int i = CellID + bsize; i >= min && i <= max; i = i + bsize)
        {
            PGCell nextCell = PGBoard.inst.Board[i - 1];
            if (!nextCell.isFilled)
            {
                MoveTo(nextCell);
            }
            else
            {
                break;
            }
        }
    }

    public void MoveTo(PGCell cell)
    {
        // The target cell is claimed and the old cell is freed, so isFilled is true only under a
        // tile. The tile then tweens to the new cell along the PGVars curve.
        cell.isFilled = true;
        cell.Letter = this;

        Owner.Letter = null;
        Owner.isFilled = false;
        Owner = null;

        Owner = cell;

        _t.DOMove(Owner.transform.position, 0.5f).SetEase(PGVars.inst.LetterFallDownCurve);
    }

    public void Setup(PGCube c, int _owner)
    {
        // The cube is copied so the tile does not share its cube or position object with the level
        // data.
        cube = new PGCube(c);
        Owner = PGBoard.inst.Board[_owner];
        Owner.Letter = this;
        tmText.text = c.letter.ToString();
        Owner.isFilled = true;
    }

    public void OnFingerHover()
    {
        // Passes the zero-based board index of the hovered tile.
        PGBoard.inst.AddToSelected(CellID - 1);

    }

    public void OnSwipe()
    {
        Debug.Log("Swipe");
    }

    public void WrongAnim()
    {
        GetComponent<Animation>().Play("Wrong");
    }

    public void TouchAnim()
    {
        GetComponent<Animation>().Play("Scale");
    }

    public void StopAllAnims()
    {
        GetComponent<Animation>().Stop();
    }

    public void BreakOwner()
    {
        Owner.isFilled = false;
        Owner.Letter = null;
        Owner = null;
    }

    public void MoveAnimToPlace(int word, int idx, Vector3 vec, float delay)
    {
        // The cell is released first, so the board sees it as empty while the tile is still
        // animating away.
        BreakOwner();
        StopAllAnims();
        _t.DOScale(new Vector3(0, 0, 0), 0.5f).SetDelay(delay).SetEase(Ease.InOutCubic);
        _t.DOMove(vec, 0.5f).SetDelay(delay).SetEase(Ease.InOutCubic).OnComplete(() =>
        {
            // Runs when the move tween completes, after the delay plus 0.5 seconds.
            PGSolverManager.inst.OpenLetter(cube.letter, word, idx);
            Destroy(gameObject);
        });
    }
    #endregion
}
#endregion
