/*
 * A dialog window with a title, a body and optional OK, Cancel and close buttons. Setup fills in
 * the text and stores the caller's actions with Close appended, so each button runs its action and
 * then dismisses the box. Intro slides the box in and registers it with PGWindowManager; Outro
 * slides it out, unregisters it and destroys the object. The isClosing flag makes repeated Close
 * calls during the exit tween do nothing.
 */
using CYVOLIO;
using System;
using UnityEngine;
using DG.Tweening;

#region FAKE FLOAT
public class PGMessageBox : PGWindow
{
    public TMPro.TextMeshPro tmTitle;
    public TMPro.TextMeshPro tmBody;
    public TMPro.TextMeshPro tmOKButton;
    public TMPro.TextMeshPro tmCancelButton;
    public GameObject goOKButton;
    public GameObject goCancelButton;
    public GameObject goCloseButton;
    public Action Action_OKButton;
    public Action Action_CancelButton;
    bool isClosing;

    public override bool CanCloseByBack
    {
        get
        {
            return true;
        }
    }

    public void Setup(string Title, string Body, bool ShowOK, bool ShowCancel, bool ShowClose = true,
        string OKCaption = "OK", string CancelCaption = "Cancel", Action OKAction = null, Action CancelAction = null)
    {
        tmTitle.text = Title;
        tmBody.text = Body;
        goOKButton.SetActive(ShowOK);
        goCancelButton.SetActive(ShowCancel);
        goCloseButton.SetActive(ShowClose);
        tmOKButton.text = OKCaption;
        tmCancelButton.text = CancelCaption;
        Action_OKButton = OKAction;
        Action_CancelButton = CancelAction;

        // Close is appended after the caller's action, so the action runs first. With a null
        // action, += still produces a delegate that only closes.
        Action_OKButton += () =>
        {
            Close();
        };

        Action_CancelButton += () =>
        {
            Close();
        };

        // A lone OK button is centered horizontally.
        if(!ShowCancel && ShowOK)
        {
            goOKButton.transform.PGSetLocalPosX(0);
        }
    }

    public void Intro(AnimationCurve curve)
    {
        isClosing = false;
        gameObject.SetActive(true);
        transform.DOLocalMoveX(0, 0.5f).SetEase(curve);
        isClosing = false;
        PGWindowManager.inst.Add(this);
    }

    public void Outro()
    {
        if(isClosing)
        {
            return;
        }

        transform.DOLocalMoveX(12f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Destroy(gameObject);
        });
        // The flag is set as soon as the exit starts, so later Outro calls return before the
        // object is destroyed.
        isClosing = true;
        PGWindowManager.inst.Remove(this);
    }

    public override void Close()
    {
        Outro();
    }

    public void OKButton_Click()
    {
        if (Action_OKButton != null) Action_OKButton();
    }

    public void CancelButton_Click()
    {
        if (Action_CancelButton != null) Action_CancelButton();
    }

    /// <summary>
    /// Dropping both delegates releases the callers' closures with the window.
    /// </summary>
    void OnDestroy()
    {
        Action_OKButton = null;
        Action_CancelButton = null;
    }

    public override void Open()
    {
    }
}
#endregion
