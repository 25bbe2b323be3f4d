/*
 * Drives the game through text commands sent to a Game and checks either the "name: value" text
 * its "screen" command returns or component values read straight from the scene. Several tests run
 * two launches on one save folder, so that what the first one stores must come back in the second.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Settings, language, profile and stats.
public class SettingsTests
{
	static T Get<T>(string name) where T : Component
	{
		return Game.Find(name).GetComponent<T>();
	}

	// The picture shown in a window's player avatar.
	static Sprite Avatar(string window)
	{
		Transform container = Game.Find(window).transform.Find("Window/PlayerAvatar/Container");
		// Exactly one child is required, so a picture that is added beside the old one fails here.
		Assert.Equal(1, container.childCount);
		return container.GetChild(0).GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// The pattern only matches a score of one or more without a leading zero. So
	/// "tmMainScreenScore: 40" gives that whole text, while "tmMainScreenScore: 0" gives an empty
	/// string.
	/// </summary>
	static string Score(string screen)
	{
		return Regex.Match(screen, "tmMainScreenScore: [1-9][0-9]*").Value;
	}

	[Fact]
	public void LanguageSwitchesTextsAndProgressAndIsKeptAfterRestart()
	{
		string save = Play.NewSave(), en;
		using (Game g = Play.Start(save))
		{
			g.Do("send PGSceneManager PlayGame");
			g.Do("drag 3 0 1 2");
			g.Do("wait 5");
			g.Do("send PGSceneManager GoHome");
			// The English score is nonzero after the first level is solved; the second launch
			// compares against it.
			en = Score(g.Do("screen"));
			Assert.NotEmpty(en);
			g.Do("send PGWindow_Settings Open");
			g.Do("send PGWindow_Settings GameLanguage_Click");
			g.Do("wait 1");
			string screen = g.Do("screen");
			// Progress and score are kept per language, so Turkish starts again at level 1 with no
			// score.
			Assert.Contains("tmProgress: Seviye: 1 - (2x2)", screen);
			Assert.Contains("tmMainScreenScore: 0", screen);
			Assert.Contains("tmGameLang: Türkçe", screen);
			Assert.Contains("tmSettingsTitle: Ayarlar", screen);
			// DayOfWeek's ToString gives the English day name, which must no longer show.
			Assert.DoesNotContain("tmDayName: " + DateTime.Now.DayOfWeek, screen);
			g.Do("send PGSceneManager PlayGame");
			Assert.Contains("board:\n  D K\n  İ E\n", g.Do("screen"));
		}
		// Same save folder, so this launch must come up in Turkish.
		using (Game g = Play.Start(save))
		{
			Assert.Contains("tmProgress: Seviye: 1 - (2x2)", g.Do("screen"));
			g.Do("send PGWindow_Settings GameLanguage_Click");
			string screen = g.Do("screen");
			Assert.Contains("tmProgress: Level: 2 - (2x2)", screen);
			// Switching back restores English progress, with level 2 reached and the same score.
			Assert.Contains(en, screen);
			Assert.Contains("tmDayName: " + DateTime.Now.DayOfWeek, screen);
		}
	}

	[Fact]
	public void VolumesAreSavedOnCloseAndUsedBySounds()
	{
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
		{
			g.Do("send PGWindow_Settings Open");
			// Setting the bars in code skips any drag handling, so the test checks what the value
			// change alone does.
			Get<tk2dUIScrollbar>("BGMusic").Value = 0.3f;
			Get<tk2dUIScrollbar>("SoundFX").Value = 0.8f;
			Assert.Contains("tmIcon: \U0001F50A", g.Do("screen"));
			Assert.Equal(0.3f, PGVars.inst.BGMusic_AS.volume);
			g.Do("send PGWindow_Settings Close");
		}
		// These values only come back if closing the window stored them.
		using (Game g = Play.Start(save))
		{
			Assert.Equal(0.3f, PGVars.inst.BGMusic_AS.volume);
			g.Do("send PGSceneManager PlayGame");
			g.Do("drag 0 1");
			g.Do("wait 0.5");
			// Compared to three decimal places.
			Assert.Equal(0.8f, PGVars.inst.WrongAS.volume, 3);
			Assert.True(PGVars.inst.WrongAS.isPlaying);

			// Background music from the audio manager loops on past its clip's length.
			PGAudioManager.inst.MusicDB.Add(new AudioClip());
			PGAudioManager.inst.PlayBGMusic(0);
			g.Do("wait 2");
			Assert.Contains(PGAudioManager.inst.GetComponentsInChildren<AudioSource>(), a => a.loop && a.isPlaying);
		}
	}

	[Fact]
	public void EffectsIconFollowsTheBandsAndZeroMutesOnceClosed()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGWindow_Settings Open");
			tk2dUIScrollbar fx = Get<tk2dUIScrollbar>("SoundFX");
			fx.Value = 0.5f;
			// 0.5 and 0 each give a different icon from the one 0.8 gave in the volume test.
			Assert.Contains("tmIcon: \U0001F509", g.Do("screen"));
			fx.Value = 0f;
			Assert.Contains("tmIcon: \U0001F507", g.Do("screen"));
			// Not saved yet: the sample plays at the saved default.
			g.Do("send SFXSlider PlaySample");
			// 0.25 must match exactly, so the new zero value has not reached the sample yet.
			Assert.Equal(0.25f, PGVars.inst.SuccessAS.volume);
			g.Do("send PGWindow_Settings Close");
			g.Do("wait 1");
			g.Do("send PGSceneManager PlayGame");
			g.Do("drag 0 1");
			g.Do("wait 0.5");
			// After closing, zero volume also keeps the wrong-move sound from playing at all.
			Assert.Equal(0f, PGVars.inst.WrongAS.volume);
			Assert.False(PGVars.inst.WrongAS.isPlaying);
		}
	}

	[Fact]
	public void ProfileShowsStatsAndSharesItsScreenshot()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGSceneManager PlayGame");
			g.Do("drag 3 0 1 2");
			g.Do("wait 5");
			g.Do("send PGSceneManager Hint_Click");
			// The 55-second wait adds enough play time to show as one minute.
			g.Do("wait 55");
			g.Do("send PGSceneManager GoHome");
			// The profile shows the same number under the total score label, so only the label
			// name is swapped.
			string en = Score(g.Do("screen")).Replace("tmMainScreenScore", "tmTotalScore");
			g.Do("send PGWindow_Settings GameLanguage_Click");
			g.Do("send PGWindow_Profile Open");
			g.Do("wait 1");
			string screen = g.Do("screen");
			Assert.Contains("tmScore: 0", screen);
			Assert.Contains(en, screen);
			Assert.Contains("tmHintUsed: 1", screen);
			Assert.Contains("tmPlayed: 1dk", screen);
			Assert.Contains("tmProfileTitle: Profil", screen);

			// Only calls made after this count are searched, so earlier platform calls cannot
			// satisfy the check.
			int calls = PolyPlatform.inst.Calls.Count;
			g.Do("send PGWindow_Profile TakeScreenShot");
			Assert.DoesNotContain("out of bounds", g.Do("wait 2"));
			string png = Path.Combine(Application.persistentDataPath, "MyWPProfile.png");
			// The file must begin with the first byte of the PNG signature.
			Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
			Assert.Contains(PolyPlatform.inst.Calls.Skip(calls), c => c.StartsWith("SocialShareImage(") && c.EndsWith(png + ")"));

			// A label taken out of the scene is no longer translated.
			TMPro.TextMeshPro title = Get<TMPro.TextMeshPro>("tmProfileTitle");
			UnityEngine.Object.Destroy(title.gameObject);
			// Unity removes a destroyed object at the end of the frame, so the test waits before
			// switching language.
			g.Do("wait 0.1");
			g.Do("send PGWindow_Settings GameLanguage_Click");
			Assert.Equal("Profil", title.text);
		}
	}

	[Fact]
	public void PlayTimeIsKeptAndShownInHoursAndMinutes()
	{
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
		{
			// 125 is shown as "2h 5m": 125 / 60 = 2 hours, with 5 minutes left over.
			PGSceneManager.inst.DataStorage.SetInt("Stat_PlayedTime", 125);
			// Without Save, the value would not reach the second launch.
			PGSceneManager.inst.DataStorage.Save();
		}
		using (Game g = Play.Start(save))
		{
			g.Do("send PGWindow_Profile Open");
			Assert.Contains("tmPlayed: 2h 5m", g.Do("screen"));
		}
	}

	[Fact]
	public void PlayerPictureIsTheDefaultThenTheFacebookOne()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGWindow_Profile Open");
			Assert.Equal("DefaultAvatar", Avatar("PGWindow_Profile").name);
			Assert.Equal("DefaultAvatar", Avatar("PGWindow_MainMenu").name);
			g.Do("send PGWindow_Profile LoadFBAvatar");
			g.Do("wait 3");
			// A width of 200 shows that a loaded texture has replaced the default picture.
			Assert.Equal(200, Avatar("PGWindow_Profile").texture.width);
			Assert.Same(PGVars.inst.sFacebookSprite, Avatar("PGWindow_MainMenu"));
		}
	}

	[Fact]
	public void DailyReminderIsScheduledAtStartUnlessTurnedOff()
	{
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
		{
			AndroidLocalNotification.Scheduled n = AndroidLocalNotification.Pending[1];
			DateTime due = DateTime.Now.AddSeconds(n.delaySeconds);
			// The second pending entry must fall three days from today at 19:30, within one
			// minute.
			Assert.Equal(DateTime.Today.AddDays(3).AddHours(19.5), due, TimeSpan.FromMinutes(1));
			Assert.Equal("Your daily puzzle is waiting for you!", n.message);
			PGSettings.inst.LocalNotifications = false;
		}
		// With reminders turned off in the save, starting schedules nothing.
		using (Game g = Play.Start(save))
			Assert.Empty(AndroidLocalNotification.Pending);
	}
}
