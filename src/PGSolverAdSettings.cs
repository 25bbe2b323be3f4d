/*
 * Sets the solver's anchor offset when the scene starts; the handler for the ads-removed event
 * does nothing.
 */
using UnityEngine;

public class PGSolverAdSettings : MonoBehaviour
{
    public PGTransformAnchor tAnchor;

    private void Awake()
    {
        PGEvents.OnAdsRemoved += PGEvents_OnAdsRemoved;
    }

    private void OnDestroy()
    {
        PGEvents.OnAdsRemoved -= PGEvents_OnAdsRemoved;
    }

    private void PGEvents_OnAdsRemoved()
    {
    }

    private void Start()
    {
        SetupAD();
    }

    /// <summary>
    /// The y offset becomes 0.96, or 0 when reverse is true; UpdateTransform applies the new
    /// offset.
    /// </summary>
    private void SetupAD(bool reverse = false)
    {
        tAnchor.offset = new Vector2(tAnchor.offset.x, reverse ? 0f : .96f);
        tAnchor.UpdateTransform();
    }
}
