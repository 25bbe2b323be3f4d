/*
 * Adjusts the main-menu camera anchor for premium status. At Start, when the camera's zoom factor
 * is at least 0.9, the vertical pixel offset becomes 200 for premium players and 330 otherwise. On
 * the chosen platform, the anchor point can also be replaced.
 */
using CYVOLIO;
using UnityEngine;

public class PGMainMenuIconsHelper : MonoBehaviour
{

    public tk2dCamera cam;
    public tk2dCameraAnchor camAnchor;
    public bool ChangeAnchor;
    public RuntimePlatform platform;
    public tk2dBaseSprite.Anchor anchor;
    void Awake()
    {
        PGEvents.OnAdsRemoved += PGEvents_OnAdsRemoved;
    }

   
    void OnDestroy()
    {
        PGEvents.OnAdsRemoved -= PGEvents_OnAdsRemoved;
    }

    void PGEvents_OnAdsRemoved()
    {
       
    }

    void Start()
    {
        SetupAD(PGBoard.inst.isPremium);
    }

    void SetupAD(bool ispremium=false)
    {
        // Below zoom 0.9 the anchor keeps its scene settings. ForceUpdateTransform applies the new
        // offset and point at once.
        if (cam.ZoomFactor >= 0.9f)
        {
            camAnchor.AnchorOffsetPixels = new Vector2(camAnchor.AnchorOffsetPixels.x, ispremium ? 200f : 330f);
            if(ChangeAnchor && Application.platform == platform)
                camAnchor.AnchorPoint = anchor;
            camAnchor.ForceUpdateTransform();
        }

    }

    void SetupADRemove(bool ispremium = false)
    {
        // Applies the same layout as SetupAD, but after 0.6 seconds through PGBoard's timer.
        PGBoard.inst.TimedMethod(.6f, ()=> {
            if (cam.ZoomFactor >= 0.9f)
            {
                camAnchor.AnchorOffsetPixels = new Vector2(camAnchor.AnchorOffsetPixels.x, ispremium ? 200f : 330f);
                if(ChangeAnchor && Application.platform == platform)
                    camAnchor.AnchorPoint = anchor;
                camAnchor.ForceUpdateTransform();
            }
        });

    }

}
