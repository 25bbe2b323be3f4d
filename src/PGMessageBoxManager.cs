/*
 * A singleton that creates message boxes from a prefab and fades a shared overlay sprite.
 * ShowMessage swaps the default captions for localized strings, instantiates the prefab, then runs
 * Setup followed by Intro with the PGVars window curve.
 */
using CYVOLIO;
using System;
using UnityEngine;
using DG.Tweening;

#region FAKE FLOAT
public class PGMessageBoxManager : MonoBehaviour
{
    public GameObject pfMessageBox;
    public tk2dBaseSprite Overlay;

    public static PGMessageBoxManager inst = null;

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        inst = null;
    }

    public void ShowMessage(string Title, string Body, bool ShowOK, bool ShowCancel, bool ShowClose = true,
    string OKCaption = "OK", string CancelCaption = "Cancel", Action OKAction = null, Action CancelAction = null)
    {
        // Only the exact default captions are localized; any other caption is shown exactly as
        // passed.
        if (OKCaption.Equals("OK")) OKCaption = PGLocalization.inst.GetString("OK");
        if (CancelCaption.Equals("Cancel")) CancelCaption = PGLocalization.inst.GetString("CANCEL");
        GameObject go = Instantiate(pfMessageBox);
        PGMessageBox mb = go.GetComponent<PGMessageBox>();
        mb.Setup(Title, Body, ShowOK, ShowCancel, ShowClose, OKCaption, CancelCaption, OKAction, CancelAction);
        mb.Intro(PGVars.inst.WindowAnimIntroCurve);
    }

    public void Overlay_Intro()
    {
        // Activates the overlay and fades its alpha from 0 to 0.75 over half a second.
        Overlay.gameObject.SetActive(true);
        Overlay.color = PGColorExt.PGColorNewAlpha(Overlay.color, 0f);
        DG.Tweening.DOTween.ToAlpha(() => Overlay.color, x => Overlay.color = x, 0.75f, 0.5f);
    }

    public void Overlay_Outro()
    {
        // Waits 0.25 seconds, fades the alpha to 0 over 0.5 seconds, and deactivates the overlay
        // only once the fade completes.
        DG.Tweening.DOTween.ToAlpha(() => Overlay.color, x => Overlay.color = x, 0f, 0.5f).SetDelay(0.25f).OnComplete(() =>
        {
            Overlay.gameObject.SetActive(false);
        });
    }
}
#endregion
