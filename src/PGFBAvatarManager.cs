/*
 * Downloads square profile pictures one at a time into a local cache and builds sprites from
 * cached pictures. QueueUser adds a user and ProcessQueue starts a download only when none is
 * running; each finished download, failed or not, clears isActive and starts the next.
 * AttachSpriteTo reads the picture from the persistent data path and never downloads, so an avatar
 * can appear only after its picture has been cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PGFBAvatarManager : MonoBehaviour
{
    public static PGFBAvatarManager inst = null;

    /// <summary>
    /// True while a download coroutine runs; keeps downloads strictly one after another.
    /// </summary>
    bool isActive = false;

    /// <summary>
    /// Pixel width and height requested, and part of the cache file name, so pictures cached at
    /// another size are not found by AttachSpriteTo.
    /// </summary>
    public int AvatarSize = 200;

    void Awake()
    {
        inst = this;
    }   

    void OnDestroy()
    {
        inst = null;
    }
    Queue<PGFBUser> queue = new Queue<PGFBUser>();

    public void QueueUser(PGFBUser fbUser)
    {
        queue.Enqueue(fbUser);
        ProcessQueue();
    }

    void ProcessQueue()
    {
        if (queue.Count > 0 && !isActive)
        {
            isActive = true;
            var u = queue.Dequeue();
            var url = GetUrl(u.FBID);
            // Cache key must match the "{FBID}_{AvatarSize}.png" name AttachSpriteTo looks for in
            // the persistent data path.
            var fileCatch = u.FBID + "_" + AvatarSize.ToString();
            StartCoroutine(startDownload(url, fileCatch));
        }
    }

    string GetUrl(string fBID)
    {
        return string.Format("https://graph.facebook.com/{0}/picture?type=square&width={1}&height={1}", fBID, AvatarSize);
    }

    IEnumerator startDownload(string url, string name)
    {
        WWW www = new WWW(url);
        yield return www;

        // A failed download is neither cached nor retried; the queue simply moves on.
        if(string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            texture.Cache(name);
            // The texture is released after caching, since only the file is kept.
            Destroy(texture);
        }
        
        www.Dispose();
        www = null;

        isActive = false;
        ProcessQueue();
    }

    public SpriteRenderer AttachSpriteTo(Transform parent, string FBID, bool FriendList = false)
    {
        Debug.Log("AttachSpriteTo");
        Texture2D tMap = null;
        var cacheFile = string.Format("{0}{1}{2}_{3}.png", Application.persistentDataPath, Path.DirectorySeparatorChar, FBID, AvatarSize);
        if (File.Exists(cacheFile))
        {
            byte[] fileData = File.ReadAllBytes(cacheFile);
            // The 2x2 size is replaced by the image's own size when LoadImage decodes the file.
            tMap = new Texture2D(2, 2, TextureFormat.RGB24, false);
            tMap.LoadImage(fileData);
        }
        // Without a cached picture nothing is attached and parent keeps its children.
        if (tMap == null)
            return null;
        parent.PGDestroyAllChilds();

        Sprite sprite = Sprite.Create(tMap, new Rect(0f, 0f, tMap.width, tMap.height), new Vector2(0.5f, 0.5f), 100.0f);
        GameObject fbAvatar = new GameObject("_Avatar", new System.Type[]{typeof(SpriteRenderer)});

        SpriteRenderer spr = fbAvatar.GetComponent<SpriteRenderer>();
        spr.sprite = sprite;
        fbAvatar.transform.parent = parent;

        // Two fixed layouts: by default the avatar takes the parent's rotation turned 180 degrees
        // about its local Y axis at scale 9.87; for friend lists it sits at a small offset, at
        // scale 1.89, on the UI layer.
        if (!FriendList)
        {
            fbAvatar.transform.rotation = parent.rotation;
            fbAvatar.transform.localEulerAngles = new Vector3(fbAvatar.transform.localEulerAngles.x, 180f, fbAvatar.transform.localEulerAngles.z);
            fbAvatar.transform.localPosition = Vector3.zero;
            fbAvatar.transform.localScale = PGVector3.Same(9.87f);
        }
        else
        {
            fbAvatar.transform.localEulerAngles = Vector3.zero;
            fbAvatar.transform.localPosition = new Vector3(-0.028f, 0, 0.023f);
            fbAvatar.transform.localScale = PGVector3.Same(1.89f);
            fbAvatar.layer = LayerMask.NameToLayer("UI");
        }

        return spr;
    }
}
