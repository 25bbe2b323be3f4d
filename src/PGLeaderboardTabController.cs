/*
 * Switches the leaderboard between its friends and global tabs. Each click handler records the
 * chosen tab, then UpdateSettings restyles both tab buttons (sprite, font material and text color)
 * and asks the PGWindow_Leaderboard singleton to show the matching list.
 */
using UnityEngine;
using CYVOLIO;
using TMPro;

public class PGLeaderboardTabController : MonoBehaviour
{
    public TextMeshPro tmFriend;
    public tk2dBaseSprite sFriend;
    public TextMeshPro tmGlobal;
    public tk2dBaseSprite sGlobal;
    public Material SelectedMaterial;
    public Material NormalMaterial;
    public Color SelectedTextColor;
    public Color NormalTextColor;

    /// <summary>
    /// Starts true, but the friends styling is only applied once a click calls UpdateSettings.
    /// </summary>
    private bool isFriend = true;

    public void FriendClick()
    {
        isFriend = true;
        UpdateSettings();
    }

    public void GlobalClick()
    {
        isFriend = false;
        UpdateSettings();
    }

    void UpdateSettings()
    {
        // Each branch sets both buttons completely, so the result never depends on the previous
        // look, and repeating a click gives the same state.
        if(isFriend)
        {
            sFriend.SetSprite("Button_Turuncu");
            sGlobal.SetSprite("Button_Gray");
            tmFriend.fontSharedMaterial = SelectedMaterial;
            tmGlobal.fontSharedMaterial = NormalMaterial;
            tmFriend.color = SelectedTextColor;
            tmGlobal.color = NormalTextColor;
            PGWindow_Leaderboard.inst.ShowFriends();
        }
        else
        {
            sFriend.SetSprite("Button_Gray");
            sGlobal.SetSprite("Button_Turuncu");
            tmFriend.fontSharedMaterial = NormalMaterial;
            tmGlobal.fontSharedMaterial = SelectedMaterial;
            tmFriend.color = NormalTextColor;
            tmGlobal.color = SelectedTextColor;
            PGWindow_Leaderboard.inst.ShowGlobal();
        }
    }
}
