/*
 * Shows the player avatar as a child sprite under AvatarContainer. It uses the Facebook sprite
 * from PGVars while the Facebook SDK reports a login, and the default sprite otherwise. The
 * avatar-change and default-avatar events of PGSettings are followed from Awake until OnDestroy.
 * Each load first clears the container's children, then adds the new sprite object.
 */
using CYVOLIO;
using UnityEngine;

#region FAKE_FLOAT_CLASS
public class PGLoadPlayerPicture : MonoBehaviour
{
    public Transform AvatarContainer;
    public bool LoadOnEnable;

    void OnEnable()
    {
    }

    void Awake()
    {
        // Despite its name, LoadOnEnable is acted on once, in Awake; OnEnable does nothing.
        if(LoadOnEnable)
        {
            LoadDefaultAvatar();
        }
        PGSettings.inst.OnAvatarChange += OnAvatarChange;
        PGSettings.inst.OnDefaultAvatarLoad += OnDefaultAvatarLoad;
    }

    void OnDefaultAvatarLoad()
    {
        LoadDefaultAvatar();
    }

    void OnDestroy()
    {
        PGSettings.inst.OnAvatarChange -= OnAvatarChange;
        PGSettings.inst.OnDefaultAvatarLoad -= OnDefaultAvatarLoad;
    }

    void OnAvatarChange()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            LoadFBAvatar();
        }
        else
        {
            LoadDefaultAvatar();
        }
    }

    public void LoadFBAvatar()
    {
        AvatarContainer.PGDestroyAllChilds();
        Sprite avatarSprite = PGVars.inst.sFacebookSprite;
        GameObject go = new GameObject("_Avatar", typeof(SpriteRenderer));
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        sr.sprite = avatarSprite;
        go.transform.parent = AvatarContainer;
        // A fixed 0.2 scale and a small z offset place the avatar the same way under any
        // container.
        go.transform.localScale = PGVector3.Same(0.2f);
        go.transform.localPosition = new Vector3(0, 0, -0.025f);
    }

    public void LoadDefaultAvatar()
    {
        AvatarContainer.PGDestroyAllChilds();
        Sprite avatarSprite = PGVars.inst.sDefaultSprite;
        GameObject go = new GameObject("_Avatar", typeof(SpriteRenderer));
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        sr.sprite = avatarSprite;
        go.transform.parent = AvatarContainer;
        go.transform.localScale = PGVector3.Same(0.2f);
        go.transform.localPosition = new Vector3(0, 0, -0.025f);
    }
}
#endregion
