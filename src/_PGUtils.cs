/*
 * Extends Unity's Transform with shorthand setters, offsets and component-wise multipliers for
 * local and world position, plus helpers for parenting, destroying children, resetting and
 * logging. The single-axis and two-axis variants fill in the untouched components and pass a full
 * Vector3 to the matching Vector3 overload. Setters copy the untouched components from the current
 * position, adders use zero and multipliers use one. PGDataStore keeps a string-keyed dictionary
 * of mixed values in memory, and its Set and Get calls touch only that dictionary. Save serializes
 * the dictionary to JSON, optionally encrypts it, and writes it to a .pds file or hands it to a
 * provider; Load reverses that path, raises the loaded event and sets dbLoaded. Two provider
 * classes implement the provider interface, one backed by PlayerPrefs and one that stores nothing.
 */
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.Rendering;
using System.Security.Cryptography;

#region Transform Ext
public static class PGTransformExt
{
    public static void PGSetLocalPos(
        this UnityEngine.Transform t,
        Vector3 v3)
    {
        t.localPosition = v3;
    }

    public static void PGSetLocalPos(
        this UnityEngine.Transform t,
        float x, float y, float z)
    {
        PGTransformExt.PGSetLocalPos(t, new Vector3(x, y, z));
    }

    /// <summary>
    /// Keeps the current local z, so only x and y move; the single-axis setters below follow the
    /// same pattern, copying the other two components from localPosition.
    /// </summary>
    public static void PGSetLocalPosXY(
        this UnityEngine.Transform t,
        float x, float y)
    {
        PGTransformExt.PGSetLocalPos(t, new Vector3(x, y, t.localPosition.z));
    }

    public static void PGSetLocalPosX(
        this UnityEngine.Transform t,
        float X)
    {
        PGTransformExt.PGSetLocalPos(t, new Vector3(X, t.localPosition.y,t.localPosition.z));
    }

    public static void PGSetLocalPosY(
        this UnityEngine.Transform t,
        float Y)
    {
        PGTransformExt.PGSetLocalPos(t, new Vector3(t.localPosition.x, Y, t.localPosition.z));
    }

    public static void PGSetLocalPosZ(
       this UnityEngine.Transform t,
       float Z)
    {
        PGTransformExt.PGSetLocalPos(t, new Vector3(t.localPosition.x, t.localPosition.y, Z));
    }


    /// <summary>
    /// Assigning the world position makes Unity recompute localPosition relative to the parent, so
    /// under a moved, rotated or scaled parent the local values differ from v3.
    /// </summary>
    public static void PGSetWorldPos(
        this UnityEngine.Transform t,
        Vector3 v3)
    {
        t.position = v3;
    }

    public static void PGSetWorldPos(
       this UnityEngine.Transform t,
       float x, float y, float z)
    {
        PGTransformExt.PGSetWorldPos(t, new Vector3(x, y, z));
    }

    public static void PGSetWorldPosXY(
    this UnityEngine.Transform t,
    float x, float y)
    {
        PGTransformExt.PGSetWorldPos(t, new Vector3(x, y, t.position.z));
    }

    public static void PGSetWorldPosX(
        this UnityEngine.Transform t,
        float X)
    {
        PGTransformExt.PGSetWorldPos(t, new Vector3(X, t.position.y, t.position.z));
    }

    public static void PGSetWorldPosY(
        this UnityEngine.Transform t,
        float Y)
    {
        PGTransformExt.PGSetWorldPos(t, new Vector3(t.position.x, Y, t.position.z));
    }

    public static void PGSetWorldPosZ(
        this UnityEngine.Transform t,
        float Z)
    {
        PGTransformExt.PGSetWorldPos(t, new Vector3(t.position.x, t.position.y, Z));
    }


    public static void PGAddLocalPos(
        this UnityEngine.Transform t,
        Vector3 v3)
    {
        t.localPosition += v3;
    }

    public static void PGAddLocalPos(
        this UnityEngine.Transform t,
        float x, float y, float z)
    {
        PGTransformExt.PGAddLocalPos(t, new Vector3(x, y, z));
    }

    /// <summary>
    /// Adds zero on z, leaving it unchanged; e.g. local (1,2,3) with PGAddLocalPosXY(1,1) becomes
    /// (2,3,3).
    /// </summary>
    public static void PGAddLocalPosXY(
        this UnityEngine.Transform t,
        float x, float y)
    {
        PGTransformExt.PGAddLocalPos(t, new Vector3(x, y, 0));
    }

    public static void PGAddLocalPosX(
        this UnityEngine.Transform t,
        float X)
    {
        PGTransformExt.PGAddLocalPos(t, new Vector3(X, 0, 0));
    }

    public static void PGAddLocalPosY(
        this UnityEngine.Transform t,
        float Y)
    {
        PGTransformExt.PGAddLocalPos(t, new Vector3(0, Y, 0));
    }

    public static void PGAddLocalPosZ(
        this UnityEngine.Transform t,
        float Z)
    {
        PGTransformExt.PGAddLocalPos(t, new Vector3(0, 0, Z));
    }


    public static void PGAddWorldPos(
        this UnityEngine.Transform t,
        Vector3 v3)
    {
        t.position += v3;
    }

    public static void PGAddWorldPos(
       this UnityEngine.Transform t,
       float x, float y, float z)
    {
        PGTransformExt.PGAddWorldPos(t, new Vector3(x, y, z));
    }

    public static void PGAddWorldPosXY(
    this UnityEngine.Transform t,
    float x, float y)
    {
        PGTransformExt.PGAddWorldPos(t, new Vector3(x, y, 0));
    }


    public static void PGAddWorldPosX(
        this UnityEngine.Transform t,
        float X)
    {
        PGTransformExt.PGAddWorldPos(t, new Vector3(X, 0, 0));
    }

    public static void PGAddWorldPosY(
        this UnityEngine.Transform t,
        float Y)
    {
        PGTransformExt.PGAddWorldPos(t, new Vector3(0, Y, 0));
    }

    public static void PGAddWorldPosZ(
        this UnityEngine.Transform t,
        float Z)
    {
        PGTransformExt.PGAddWorldPos(t, new Vector3(0, 0, Z));
    }

    /// <summary>
    /// Scales each local component on its own; e.g. local (2,3,4) multiplied by (0.5,1,2) becomes
    /// (1,3,8).
    /// </summary>
    public static void PGMulLocalPos(
        this UnityEngine.Transform t,
        Vector3 v3)
    {
        t.localPosition = new Vector3(t.localPosition.x * v3.x, t.localPosition.y * v3.y, t.localPosition.z * v3.z);
    }

    public static void PGMulLocalPos(
       this UnityEngine.Transform t,
       float x, float y, float z)
    {
        PGTransformExt.PGMulLocalPos(t, new Vector3(x, y, z));
    }

    /// <summary>
    /// Uses 1 for z so z keeps its value; the single-axis versions below likewise use 1 on the
    /// other two axes.
    /// </summary>
    public static void PGMulLocalPosXY(
    this UnityEngine.Transform t,
    float x, float y)
    {
        PGTransformExt.PGMulLocalPos(t, new Vector3(x, y, 1));
    }

    public static void PGMulLocalPosX(
        this UnityEngine.Transform t,
        float X)
    {
        PGTransformExt.PGMulLocalPos(t, new Vector3(X, 1, 1));
    }

    public static void PGMulLocalPosY(
        this UnityEngine.Transform t,
        float Y)
    {
        PGTransformExt.PGMulLocalPos(t, new Vector3(1, Y, 1));
    }

    public static void PGMulLocalPosZ(
        this UnityEngine.Transform t,
        float Z)
    {
        PGTransformExt.PGMulLocalPos(t, new Vector3(1, 1, Z));
    }

    /// <summary>
    /// Multiplies world coordinates, which scales the position about the world origin rather than
    /// the parent; e.g. position (2,3,4) with PGMulWorldPosX(0.5) becomes (1,3,4).
    /// </summary>
    public static void PGMulWorldPos(
        this UnityEngine.Transform t,
        Vector3 v3)
    {
        t.position = new Vector3(t.position.x * v3.x, t.position.y * v3.y, t.position.z * v3.z);
    }

    public static void PGMulWorldPos(
       this UnityEngine.Transform t,
       float x, float y, float z)
    {
        PGTransformExt.PGMulWorldPos(t, new Vector3(x, y, z));
    }

    public static void PGMulWorldPosXY(
    this UnityEngine.Transform t,
    float x, float y)
    {
        PGTransformExt.PGMulWorldPos(t, new Vector3(x, y,1));
    }


    public static void PGMulWorldPosX(
        this UnityEngine.Transform t,
        float X)
    {
        PGTransformExt.PGMulWorldPos(t, new Vector3(X, 1, 1));
    }

    public static void PGMulWorldPosY(
        this UnityEngine.Transform t,
        float Y)
    {
        PGTransformExt.PGMulWorldPos(t, new Vector3(1, Y, 1));
    }

    public static void PGMulWorldPosZ(
        this UnityEngine.Transform t,
        float Z)
    {
        PGTransformExt.PGMulWorldPos(t, new Vector3(1, 1, Z));
    }


    /// <summary>
    /// Instantiates the GameObject and sets the parent=t and makes its loc pos zero
    /// </summary>
    /// <returns>The child.</returns>
    /// <param name="t">T.</param>
    /// <param name="pfPrefab">Pf prefab.</param>
    public static GameObject PGInstantiateChild(
        this UnityEngine.Transform t,
        UnityEngine.GameObject pfPrefab)
    {
        UnityEngine.GameObject go = UnityEngine.GameObject.Instantiate(pfPrefab);
        // Setting Transform.parent keeps the world pose, so Unity adjusts local rotation and scale
        // to compensate; only the position is then reset to the parent's origin.
        go.transform.parent = t;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static GameObject PGInstantiateChild(
        this UnityEngine.Transform t)
    {
        GameObject go = new GameObject();
        // A new GameObject starts at the world origin and keeps that world position when parented,
        // so its localPosition is zero only if the parent sits at the origin.
        go.transform.parent = t;
        return go;
    }

    public static void PGAddChild(
        this UnityEngine.Transform t,
        UnityEngine.Transform child)
    {
        // Assigning Transform.parent keeps the child's world position, rotation and scale, as in
        // the other parenting helpers here.
        child.parent = t;
    }

    public static void PGAddChild(
        this UnityEngine.Transform t,
        UnityEngine.GameObject child)
    {
        child.transform.parent = t;
    }

    public static void PGSetParent(
        this UnityEngine.Transform t,
        UnityEngine.Transform parent)
    {
        t.parent = parent;
    }

    public static void PGSetParent(
        this UnityEngine.Transform t,
        UnityEngine.GameObject parent)
    {
        t.parent = parent.transform;
    }



    /// <summary>
    /// Destroys all childs under this Object
    /// </summary>
    /// <param name="t">T.</param>
    public static void PGDestroyAllChilds(
        this UnityEngine.Transform t)
    {
        // GameObject.Destroy is deferred to the end of the frame, so childCount and the child
        // indices stay stable while this loop runs and every child is visited.
        for (int i=0; i < t.childCount; i++)
        {
            GameObject.Destroy(t.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Destroys all except those which starts with set name
    /// </summary>
    /// <param name="t">T.</param>
    public static void PGDestroyAllChilds(
        this UnityEngine.Transform t, string skipIfNameStartWith)
    {
        GameObject go;

        for (int i = 0; i < t.childCount; i++)
        {
            go = t.GetChild(i).gameObject;
            // Both sides are lowercased, so the prefix match ignores case; e.g. with skip "UI",
            // children "ui_panel" and "UIRoot" survive while "Button" is destroyed.
            if (go.name.ToLower().StartsWith(skipIfNameStartWith.ToLower())) continue;
            GameObject.Destroy(go);
        }
    }

    public static void PGResetAll(
        this UnityEngine.Transform t)
    {
        // Restores the identity local transform: no offset, no rotation and unit scale.
        t.localPosition = Vector3.zero;
        t.localEulerAngles = Vector3.zero;
        t.localScale = Vector3.one;
    }

    public static void PGResetPosition(
        this UnityEngine.Transform t)
    {
        t.localPosition = Vector3.zero;
    }

    public static void PGResetEulerAngles(
        this UnityEngine.Transform t)
    {
        t.localEulerAngles = Vector3.zero;
    }

    public static void PGResetScale(
        this UnityEngine.Transform t)
    {
        t.localScale = Vector3.one;
    }

    public static void PGPrint(
        this UnityEngine.Transform t)
    {
        // Timestamps the line to the millisecond and prints local and world positions side by
        // side.
        Debug.Log(string.Format("[{0:HH:mm:ss:fff}]:  LocalPos: {1} Position {2}", DateTime.Now, t.localPosition, t.position));
    }

}
#endregion

#region PGDataStore

public class PGDataStore
{
    /// <summary>
    /// owner filename
    /// </summary>
    public string Filename;

    /// <summary>
    /// defauld folder for save/load
    /// </summary>
    public string DefaultFolder;
    
    /// <summary>
    /// When true, Save encrypts the JSON text with EncKey and Load decrypts it with the same key,
    /// so the key must match between saving and loading.
    /// </summary>
    public bool UseEncryption;

    public string EncKey;

    /// <summary>
    /// When null, Save and Load use the .pds file under DefaultFolder; otherwise the provider
    /// receives Filename as its key and the folder is not used.
    /// </summary>
    public IPGDataStoreProvider Provider;

    /// <summary>
    /// Set true at the end of every Load that returns normally, including when no file exists;
    /// nothing in this class sets it back to false.
    /// </summary>
    public bool dbLoaded = false;

    /// <summary>
    /// data storage
    /// </summary>
    Dictionary<string, System.Object> Data = new Dictionary<string, System.Object>();

    public PGDataStore(string _fileName, string _folder)
    {
        Init(_fileName, _folder, false, string.Empty, null);
    }

    public PGDataStore(string _fileName, string _folder, bool _useEncryption, string _EncKey)
    {
        Init(_fileName, _folder, _useEncryption, _EncKey, null);
    }

    public PGDataStore(string _fileName, string _folder, bool _useEncryption, string _EncKey, IPGDataStoreProvider _provider)
    {
        Init(_fileName, _folder, _useEncryption, _EncKey, _provider);
    }

    void Init(string _filename, string _folder, bool _useEncryption, string _EncKey, IPGDataStoreProvider _provider)
    {
        this.Filename = _filename;
        this.DefaultFolder = _folder;
        this.UseEncryption = _useEncryption;
        this.EncKey = _EncKey;
        if (_provider != null) this.Provider = _provider;
    }

    #region Getter and Setter
    /// <summary>
    /// Overwrites any existing value under the key whatever its previous type; the other setters
    /// work the same way.
    /// </summary>
    public void SetInt(string key,int value)
    {
        if(Data.ContainsKey(key))
            Data[key] = value; 
        else
            Data.Add(key,value);
    }

    public int GetInt(string key,int def=0)
    {
        if(Data.ContainsKey(key))
            return Convert.ToInt32(Data[key]);

        return def;
    }


    public void SetLong(string key, ulong value)
    {
        // For these two keys a zero value is first passed to _D.Log; the storing step after it is
        // the same for every key.
        if(key == "UserScore_EN" || key== "UserScore_TR")
        {
            if (value == 0)
            {
                _D.Log("Score 0 -> " + key + " " + value);
            }
        }

        
        if (Data.ContainsKey(key))
            Data[key] = value;
        else
            Data.Add(key, value);
    }

    public ulong GetLong(string key, ulong def = 0)
    {
        if (Data.ContainsKey(key))
            return Convert.ToUInt64(Data[key]);

        return def;
    }

    public void SetString(string key,string value)
    {
        if(Data.ContainsKey(key))
            Data[key] = value; 
        else
            Data.Add(key,value);
    }

    public string GetString(string key,string def="") 
    {
        if(Data.ContainsKey(key))
            return Data[key].ToString();

        return def;
    }

    public void SetObject(string key, System.Object value)
    {
        if (Data.ContainsKey(key))
            Data[key] = value;
        else
            Data.Add(key, value);
    }

    public System.Object GetObject(string key, System.Object def= null)
    {
        if (Data.ContainsKey(key))
            return  Data[key];

        return def;
    }

    public void SetFloat(string key, float value)
    {
        if (Data.ContainsKey(key))
            Data[key] = value;
        else
            Data.Add(key, value);
    }

    public float GetFloat(string key, float def = 0f)
    {
        if (Data.ContainsKey(key))
            return Convert.ToSingle(Data[key]);

        return def;
    }

    public void SetBool(string key, bool value)
    {
        if (Data.ContainsKey(key))
            Data[key] = value;
        else
            Data.Add(key, value);
    }

    public bool GetBool(string key,bool def=false)
    {
        if (Data.ContainsKey(key))
            return  Data[key].ToString() == "True" ? true : false ;

        return def;
    }



    #endregion

    #region Data functions
    /// <summary>
    /// Reset the data and save it in files
    /// </summary>
    public void Reset()
    {
        // Clearing before saving writes out an empty dictionary, so the persisted copy is wiped
        // along with memory.
        Clear();
        Save();
    }

    /// <summary>
    /// Clears the in memory db, but not the file
    /// </summary>
    public void Clear()
    {
        Data.Clear();
    }

    /// <summary>
    /// Deletes a key in the Data
    /// </summary>
    /// <param name="key">Key.</param>
    public void Delete(string key)
    {
        // A missing key is ignored, so deleting the same key twice does nothing the second time.
        if (Data.ContainsKey(key))
            Data.Remove(key);
    }

    /// <summary>
    /// Deletes all data in memory which starts with key
    /// </summary>
    /// <param name="key">Key.</param>
    public void DeleteAllKeysStartWith(string key)
    {
        // The keys are copied first because removing entries while enumerating Data.Keys would
        // throw InvalidOperationException.
        List<string> klist = new List<string>(Data.Keys);
        for (int i = 0; i < klist.Count; i++)
        {
            string skey = klist[i];
            // This match is case-sensitive; e.g. prefix "Level_" removes "Level_1" and "Level_2"
            // but keeps "level_3".
            if (skey.StartsWith(key))
            {
                Data.Remove(skey);
            }
        }
    }

    /// <summary>
    /// Woner of Data has this key or not
    /// </summary>
    /// <returns><c>true</c>, if key was hased, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    public bool hasKey(string key)
    {
        return Data.ContainsKey(key);
    }

    /// <summary>
    /// Saves the current data to file
    /// </summary>
    public void Save()
    {
        _D.Log("Saving Datastore..");
        string jsonStr = string.Empty;
        // The full path is built even when a provider is set, although only the file branch uses
        // it.
        string fname = GetFullPath(this.Filename);

        // Serializes every in-memory entry, including values that were set in memory but never
        // loaded.
        jsonStr = PGMiniJSON.Json.Serialize(Data);
        if (UseEncryption)
        {
            jsonStr = PGUtils.DES_Encrypt(jsonStr, this.EncKey);
        }
        if (this.Provider == null)
        {
            // WriteAllText replaces any existing file and creates no directories, so DefaultFolder
            // must already exist.
            System.IO.File.WriteAllText(fname, jsonStr);
        }
        else
        {
            // The provider receives the bare Filename, without the folder or the .pds suffix, as
            // its storage key.
            this.Provider.Save(this.Filename, jsonStr);
        }
    }

    /// <summary>
    /// Loads the file if exists and assign in memory
    /// </summary>
    public void Load()
    {
        string jsonStr = string.Empty;
        if (this.Provider == null)
        {
            string fname = GetFullPath(this.Filename);
            if (System.IO.File.Exists(fname))
            {
                jsonStr = System.IO.File.ReadAllText(fname);
                if (UseEncryption)
                {
                    jsonStr = PGUtils.DES_Decrypt(jsonStr, this.EncKey);
                }
            }
            else
            {
                // A missing file counts as a fresh store: memory is emptied, the loaded event
                // still fires and dbLoaded is set, so callers waiting on either can proceed.
                this.Data.Clear();
                PGEvents.FireOnDataStoreLoaded();
                dbLoaded = true;
                return;
            }
        }
        else
        {
            // On this branch decryption runs on whatever text the provider returns, before the
            // length check below.
            jsonStr = this.Provider.Load(this.Filename);

            if (UseEncryption)
            {
                jsonStr = PGUtils.DES_Decrypt(jsonStr, this.EncKey);
            }
        }

        // Text of 10 characters or fewer is skipped and Data stays as it was; e.g. a provider
        // returning "" or a stored "{}" (2 characters) keeps the current in-memory values, yet the
        // event below still fires.
        if (!string.IsNullOrEmpty(jsonStr) && jsonStr.Length > 10)
        {
            // If the parsed result is not a string-keyed dictionary, the cast yields null and Data
            // stays empty after the Clear.
            Dictionary<string, object> d = (PGMiniJSON.Json.Deserialize(jsonStr) as Dictionary<string, System.Object>);
            this.Data.Clear();
            if (d != null)
                this.Data = new Dictionary<string, object>(d);
        }
        _D.Log("OnDataStoreLoaded");
        PGEvents.FireOnDataStoreLoaded();

        dbLoaded = true;
        
    }

    string GetFullPath(string fname)
    {
        // E.g. Filename "save" with DefaultFolder "/data" gives "/data/save.pds".
        fname += ".pds";
        return System.IO.Path.Combine(this.DefaultFolder, fname);
    }
    #endregion
}
#endregion

#region PGDataStoreProvider
/// <summary>
///  Only to implement when a provider is needed
/// </summary>
public class PGDataStoreIOSProvider : IPGDataStoreProvider
{
    public PGDataStoreIOSProvider()
    {

    }

    /// <summary>
    /// Discards the value, so nothing persists through this provider.
    /// </summary>
    public void Save(string key, string value)
    {

    }

    public string Load(string key)
    {
        // Returns an empty string, which the store's Load treats as too short to parse, so
        // in-memory data stays as it was when encryption is off.
        return string.Empty;
    }

}

public class PGDataStorePrefProvider : IPGDataStoreProvider
{
    public PGDataStorePrefProvider() { }

    public string Load(string key)
    {
        // Returns an empty string when the key was never saved, and the store's Load then skips
        // parsing.
        return PlayerPrefs.GetString(key,string.Empty);
    }

    public void Save(string key, string value)
    {
        // Unity holds PlayerPrefs in memory and writes them to disk on PlayerPrefs.Save or when
        // the application quits; this method calls neither.
        PlayerPrefs.SetString(key, value);
    }
}
#endregion
