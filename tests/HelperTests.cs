/*
 * Exercises the platform-restriction manager, the platform variable store and a set of scene
 * helper components inside a started game, judging each by its effect on objects after timed
 * waits. Each test starts a game with Play.Start, builds its objects by hand and moves time on
 * with g.Do("wait ...") before asserting. Unity's bool conversion tells a destroyed object from a
 * live one. Add, Item, Exp and Restricted build components and platform rules so that every field
 * is set before the component first wakes. The game runs as an Android build on a 1080x1920
 * portrait screen.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

// UniPlatform and the scene helpers. Components the scene does not hold are
// added to objects inside a started game, wired while inactive (as a scene holds them), then woken.
public class HelperTests
{
	static T Add<T>(GameObject go) where T : Component
	{
		// Unity does not wake a component added to an inactive object, so the caller can fill its
		// fields first; the object stays inactive until the caller sets it active, and a caller
		// that never does leaves the component unwoken.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static UPPlatformItem Item(eUniPlatform p, params UPExpressionBase[] exps)
	{
		// The expressions are copied into a new list; with none given, the item rests on
		// PlatformID alone, as the plain Android and iOS items below do.
		return new UPPlatformItem { PlatformID = p, CustomExpression = new List<UPExpressionBase>(exps) };
	}

	static UPExpressionBase Exp(eUPProperty prop, eUPOperatorFirst op, int value, eUPOperatorLast last = eUPOperatorLast.OR)
	{
		// The last operator joins this expression to the one after it and defaults to OR.
		return new UPExpressionBase { ExpProperty = prop, ExpOperatorFirst = op, ExpValue = value, ExpOperatorLast = last };
	}

	// A manager holding one platform group of the given items, woken.
	static GameObject Restricted(params UPPlatformItem[] items)
	{
		GameObject go = new GameObject("Restricted");
		UniPlatformManager m = Add<UniPlatformManager>(go);
		// The group is added before activation so the manager sees it on waking; whether the
		// object then survives shows whether any item matched.
		m.PlatformGroups.Add(new UPPlatformGroup { GroupType = eGroupType.Platform, Platforms = new List<UPPlatformItem>(items) });
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void PlatformGroupsKeepOrRemoveTheirObjectAndActionGroupsRunAfterTheirDelay()
	{
		using (Game g = Play.Start())
		{
			// This build runs on Android, in a 1080x1920 portrait screen (9:16).
			GameObject android = Restricted(Item(eUniPlatform.iOS), Item(eUniPlatform.Android));
			// Only iOS is listed, so on this Android build the object is expected to be removed.
			GameObject ios = Restricted(Item(eUniPlatform.iOS));
			// Platform is not iOS AND aspect is 9:16: both hold for a 1080x1920 Android screen, so
			// this object stays.
			GameObject notIOS9x16 = Restricted(Item(eUniPlatform.Custom,
				Exp(eUPProperty.Platform, eUPOperatorFirst.NotEqual, (int)eUniPlatform.iOS, eUPOperatorLast.AND),
				Exp(eUPProperty.AspectRatio, eUPOperatorFirst.Equal, (int)eAspectRatio.aspect_9x16)));
			// Platform is iOS OR aspect is 16:9: both are false on portrait Android, so this
			// object goes.
			GameObject iOSOr16x9 = Restricted(Item(eUniPlatform.Custom,
				Exp(eUPProperty.Platform, eUPOperatorFirst.Equal, (int)eUniPlatform.iOS),
				Exp(eUPProperty.AspectRatio, eUPOperatorFirst.Equal, (int)eAspectRatio.aspect_16x9)));

			GameObject target = new GameObject("Target"), moved = new GameObject("Moved"), untouched = new GameObject("Untouched");
			SpriteRenderer sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
			GameObject go = new GameObject("Actions");
			UniPlatformManager m = Add<UniPlatformManager>(go);
			// An Action group runs its actions instead of keeping or removing its own object; of
			// the two groups here only the Android one should fire.
			m.PlatformGroups.Add(new UPPlatformGroup
			{
				GroupType = eGroupType.Action,
				Platforms = { Item(eUniPlatform.Android) },
				Actions =
				{
					new UPA_GameObject { m_TargetGameObject = target, m_Action = eUPGameObjectAction.DisableObject },
					new UPA_GameObject { m_Type = eUPGameObjectType.Component, m_TargetComponent = sprite, m_Action = eUPGameObjectAction.DisableObject },
					new UPA_Transform { m_TargetTransform = moved.transform, m_Operation = eUPMathOps.Add, m_Value = new Vector3(0, 2, 0), UPH_Delay = eUPDelayType.Custom, UPH_DelayCustom = 500 },
				}
			});
			m.PlatformGroups.Add(new UPPlatformGroup
			{
				GroupType = eGroupType.Action,
				Platforms = { Item(eUniPlatform.iOS) },
				Actions = { new UPA_GameObject { m_TargetGameObject = untouched, m_Action = eUPGameObjectAction.DisableObject } }
			});
			// The undelayed actions take effect as the manager wakes, which is why the asserts
			// right after need no time step.
			go.SetActive(true);
			Assert.False(target.activeSelf);
			Assert.False(sprite.enabled);
			Assert.True(untouched.activeSelf);

			// 0.4 s falls short of the transform action's custom delay of 500 and 0.6 s falls past
			// it, so the move by 2 shows only in the second check; the restricted objects have
			// also had time to be removed by then.
			g.Do("wait 0.4");
			// A destroyed object converts to false, so && and || check which restricted objects
			// survived.
			Assert.True(android && notIOS9x16);
			Assert.False(ios || iOSOr16x9);
			Assert.Equal(0f, moved.transform.position.y);
			g.Do("wait 0.2");
			Assert.Equal(2f, moved.transform.position.y);
		}
	}

	[Fact]
	public void VariablesAnswerPerPlatformAndEdition()
	{
		using (Game g = Play.Start())
		{
			UniPlatformVariables vars = Add<UniPlatformVariables>(new GameObject("Vars"));
			// The edition entry is listed before the plain Android one; the asserts expect it to
			// win for edition 1, and the plain entry to serve any other edition.
			vars.Keys.Add(new UPVariableItem
			{
				VariableName = "store",
				VarItems =
				{
					new UPVariableBase { Platform = eUniPlatform.iOS, Value = "apple" },
					new UPVariableBase { Platform = eUniPlatform.Android, Edition = (eUniEdition)1, Value = "play-pro" },
					new UPVariableBase { Platform = eUniPlatform.Android, Value = "play" },
				}
			});
			vars.gameObject.SetActive(true);
			// A second instance added while one exists is expected to be gone after a frame,
			// leaving the first as the static instance.
			UniPlatformVariables second = new GameObject("Vars2").AddComponent<UniPlatformVariables>();
			g.Do("wait 0.1");
			Assert.Same(vars, UniPlatformVariables.instance);
			Assert.False(second);

			Assert.Equal("play-pro", vars.GetValue("store", eUniPlatform.Android, (eUniEdition)1));
			Assert.Equal("play", vars.GetValue("store", eUniPlatform.Android, (eUniEdition)2));
			// A platform with no entry and a key that does not exist both give an empty string.
			Assert.Equal("", vars.GetValue("store", eUniPlatform.WebGL, eUniEdition.All));
			Assert.Equal("", vars.GetValue("missing", eUniPlatform.Android, eUniEdition.All));
			// SetPlatform fixes the platform and edition that the one-argument GetValue uses
			// afterwards.
			vars.SetPlatform(eUniPlatform.iOS, eUniEdition.All);
			Assert.Equal("apple", vars.GetValue<string>("store"));
		}
	}

	[Fact]
	public void CoinCountCountsDownAfterAHintAndParticlesGoAfterTheirTime()
	{
		using (Game g = Play.Start())
		{
			// Starts a level and lets it settle for a second before the hint is bought.
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 1");
			g.Do("send PGSceneManager Hint_Click");
			g.Do("wait 0.25");
			// A value between 181 and 199 at 0.25 s means the label is still counting down; by
			// 0.75 s it has landed on 180.
			int shown = int.Parse(PGVars.inst.tmGamePlay_CoinCount.text);
			Assert.InRange(shown, 181, 199);
			g.Do("wait 0.5");
			Assert.Contains("tmGamePlay_CoinCount: 180\n", g.Do("screen"));

			// The instantiated word particle is expected to live longer than 0.9 s and to be gone
			// by 1.1 s.
			GameObject particle = Object.Instantiate(PGVars.inst.pfWordParticle);
			g.Do("wait 0.9");
			Assert.True(particle);
			g.Do("wait 0.2");
			Assert.False(particle);
		}
	}

	[Fact]
	public void ParticlesMoveAndDespawnAndObjectsGoPastTheirLimits()
	{
		using (Game g = Play.Start())
		{
			GameObject holder = new GameObject("Prefabs");
			// The prefab sits under an inactive holder so the template never runs its own helper;
			// spawned copies are expected to run theirs.
			holder.SetActive(false);
			GameObject prefab = new GameObject("Spark");
			prefab.transform.parent = holder.transform;
			prefab.AddComponent<PGParticleSystemHelper>();
			PGParticleSystem ps = Add<PGParticleSystem>(new GameObject("Sparks"));
			ps.PrefabList.Add(prefab);
			ps.SpawnPerSecond = 20;
			// Each min equals its max, so every particle gets the same scale, motion, spin,
			// lifetime and position, which makes the per-particle checks below exact.
			ps.MinScale = ps.MaxScale = 1;
			ps.MinTranslate = ps.MaxTranslate = new Vector3(0, 1, 0);
			ps.MinTranslateSpeed = ps.MaxTranslateSpeed = 2;
			ps.MinRotate = ps.MaxRotate = new Vector3(0, 0, 90);
			ps.MinRotateSpeed = ps.MaxRotateSpeed = 1;
			ps.MinLifetime = ps.MaxLifetime = 0.5f;
			ps.MinPosition = ps.MaxPosition = new Vector3(3, 0, 0);
			ps.gameObject.SetActive(true);
			g.Do("wait 1");
			Transform t = ps.transform;
			// 20 a second (every second frame that has a fixed step), each living half a second.
			Assert.InRange(t.childCount, 10, 16);
			// Each particle rises 2 a second and turns 90 degrees a second for its half second of life.
			float top = 0;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform p = t.GetChild(i);
				top = System.Math.Max(top, p.position.y);
				// y rises 2 a second while z turns 90 a second, so z is 45 times y; after half a
				// second y is 1 and z is 45.
				Assert.Equal(p.position.y * 45, p.eulerAngles.z, 0.5f);
				// Every particle is placed at x 3 and only moves along y, so x stays 3.
				Assert.Equal(3f, p.position.x);
			}
			// The oldest particle can rise at most 2 times 0.5, so 1 plus a small margin.
			Assert.InRange(top, 0.5f, 1.01f);
			// Stopping the spawning lets the live particles run out their half-second lifetime, so
			// 0.6 s later none are left.
			ps.aktif = false;
			g.Do("wait 0.6");
			Assert.Equal(0, t.childCount);

			// Above 50 a second: a particle every fixed step (50 a second).
			PGParticleSystem fast = Add<PGParticleSystem>(new GameObject("FastSparks"));
			fast.PrefabList.Add(prefab);
			fast.SpawnPerSecond = 60;
			fast.MinLifetime = fast.MaxLifetime = 0.5f;
			fast.gameObject.SetActive(true);
			Assert.DoesNotContain("Exception", g.Do("wait 1"));
			// At 50 spawns a second, each living 0.5 s, about 25 are alive at once.
			Assert.InRange(fast.transform.childCount, 22, 28);

			PGGenericDestroy pos = Add<PGGenericDestroy>(new GameObject("ByPosition"));
			// Self makes each component remove its own object; the position rule watches x and the
			// scale rule watches y.
			pos.Self = pos.DestroyByPosition = pos.bPos_X = true;
			pos.Pos_X = 5;
			PGGenericDestroy scale = Add<PGGenericDestroy>(new GameObject("ByScale"));
			scale.Self = scale.DestroyByScale = scale.bSca_Y = true;
			scale.Sca_Y = 2;
			pos.gameObject.SetActive(true);
			scale.gameObject.SetActive(true);
			// At -4 the object is inside the limit of 5, so both objects survive the first wait.
			pos.transform.position = new Vector3(-4, 0, 0);
			g.Do("wait 0.3");
			Assert.True(pos && scale);
			// The test expects the limit of 5 to catch -5 as well, and a y scale equal to 2 to
			// count as reaching the scale limit, so both objects go.
			pos.transform.position = new Vector3(-5, 0, 0);
			scale.transform.localScale = new Vector3(1, 2, 1);
			g.Do("wait 0.3");
			Assert.False(pos || scale);
		}
	}

	[Fact]
	public void AnchorSitsBetweenItsTransformsAndAlphaTweenFadesInAfterItsDelay()
	{
		using (Game g = Play.Start())
		{
			GameObject parent = new GameObject("Solver");
			parent.SetActive(false);
			Transform t1 = new GameObject("Left").transform, t2 = new GameObject("Right").transform;
			// Both ends share a parent with the anchored object, so all three local positions lie
			// in one space.
			t1.parent = t2.parent = parent.transform;
			t1.localPosition = new Vector3(2, 1, 0);
			t2.localPosition = new Vector3(6, 3, 0);
			GameObject ad = new GameObject("AdSettings");
			ad.transform.parent = parent.transform;
			PGTransformAnchor anchor = ad.AddComponent<PGTransformAnchor>();
			anchor.Transform1 = t1;
			anchor.Transform2 = t2;
			anchor.Anchor = ePGAnchorType.XAndY;
			anchor.offset = new Vector2(1, 0);
			// The anchor is reached through the ad-settings component on the same object; both are
			// added before the parent wakes.
			ad.AddComponent<PGSolverAdSettings>().tAnchor = anchor;
			parent.SetActive(true);
			g.Do("wait 0.1");
			// x is 4, the middle of 2 and 6, plus the offset's 1, giving 5.
			Assert.Equal(new Vector3(5, 2.96f, 0), ad.transform.localPosition);

			GameObject fader = new GameObject("Fader");
			fader.SetActive(false);
			tk2dSprite panel = new GameObject("Panel").AddComponent<tk2dSprite>();
			TextMeshPro title = new GameObject("Title").AddComponent<TextMeshPro>(), shadow = new GameObject("Shadow").AddComponent<TextMeshPro>();
			panel.transform.parent = title.transform.parent = shadow.transform.parent = fader.transform;
			PGMultiAlphaTween tw = fader.AddComponent<PGMultiAlphaTween>();
			tw.TweenType = eTweenType.FadeIn;
			// Startup alpha 0 is applied on waking, so the panel and title are already clear
			// before the delay, while the Shadow child, named in the ignore list, keeps alpha 1.
			tw.SetAlphaStartup = tw.PlayOnAwake = true;
			tw.SetAlphaStartupValue = 0;
			tw.Delay = 0.5f;
			tw.ignoreIfIsName.Add("Shadow");
			bool done = false;
			// OnCompleted is created here because the component was added in code; the flag shows
			// the event fires only once the fade ends.
			tw.OnCompleted = new UnityEngine.Events.UnityEvent();
			tw.OnCompleted.AddListener(() => done = true);
			fader.SetActive(true);
			Assert.Equal(new[] { 0f, 0f, 1f }, new[] { panel.color.a, title.color.a, shadow.color.a });
			// At 0.4 s the 0.5 s delay has not run out, so nothing has faded in yet.
			g.Do("wait 0.4");
			Assert.Equal(0f, panel.color.a);
			g.Do("wait 0.6");
			// At 1.0 s the fade is part way, so the title's alpha lies between 0.3 and 0.7 and
			// completion has not fired.
			Assert.InRange(title.color.a, 0.3f, 0.7f);
			Assert.False(done);
			g.Do("wait 0.6");
			// By 1.6 s both have reached 1 and OnCompleted has run.
			Assert.Equal(new[] { 1f, 1f }, new[] { panel.color.a, title.color.a });
			Assert.True(done);
		}
	}

	[Fact]
	public void BlinkersToggleOnTheirTimesAndScreenSizeChangesAreReported()
	{
		using (Game g = Play.Start())
		{
			GameObject light = new GameObject("Light");
			light.SetActive(false);
			// Equal min and max times make the blinker regular: on for 0.3 s and off for 0.5 s,
			// after a 0.1 s start delay.
			PGRandomOnOff blink = Add<PGRandomOnOff>(new GameObject("Blinker"));
			blink.go = light;
			blink.StartDelay = 0.1f;
			blink.OnStateTime = new Vector2(0.3f, 0.3f);
			blink.OffStateTime = new Vector2(0.5f, 0.5f);
			blink.gameObject.SetActive(true);
			tk2dSprite glow = Add<tk2dSprite>(new GameObject("Glow"));
			// Speed 1 drives the glow's opacity swing that the loop below tracks.
			glow.gameObject.AddComponent<PGSpriteOpacOnOff>().speed = 1;
			glow.gameObject.SetActive(true);

			List<bool> states = new List<bool>();
			float min = 1, minAt = 0, max = 0;
			// 96 steps of about 1/60 s cover 1.6 s; the light is sampled on frames 3, 9, 15 and so
			// on, the glow's lowest alpha and the time it occurs are kept, and its highest alpha
			// is tracked only after frame 60.
			for (int f = 1; f <= 96; f++)
			{
				g.Do("wait 0.0167");
				if (f % 6 == 3)
					states.Add(light.activeSelf);
				if (glow.color.a < min)
				{
					min = glow.color.a;
					minAt = f / 60f;
				}
				if (f > 60)
					max = System.Math.Max(max, glow.color.a);
			}
			// Sampled every 0.1 s from 0.05 s: on from 0.1 s to 0.4 s, off to 0.9 s, then on again.
			Assert.Equal(new[] { false, true, true, true, false, false, false, false, false, true }, states.GetRange(0, 10).ToArray());
			// Frame steps are not exact, so the lowest alpha, its time and the later peak are
			// asserted as ranges.
			Assert.InRange(min, 0.33f, 0.36f);
			Assert.InRange(minAt, 0.6f, 0.7f);
			Assert.InRange(max, 0.9f, 1f);
			// Deactivating the blinker is expected to switch its light off at once and keep it
			// off.
			blink.gameObject.SetActive(false);
			Assert.False(light.activeSelf);
			g.Do("wait 1");
			Assert.False(light.activeSelf);

			PGScreenResolutionManager res = Add<PGScreenResolutionManager>(new GameObject("PGScreenResolutionManager"));
			// An empty anchor array leaves the manager no camera anchors to update.
			res.tkCameraAnchors = new tk2dCameraAnchor[0];
			res.gameObject.SetActive(true);
			List<Vector2> sizes = new List<Vector2>();
			System.Action<Vector2> seen = s => sizes.Add(s);
			// Subscribing after the manager wakes means only the later change is seen; the finally
			// block removes the handler from the static event and restores 1080x1920 even if a
			// wait throws, as later tests expect portrait.
			PGScreenResolutionManager.OnScreenSizeChanged += seen;
			try
			{
				g.Do("wait 0.5");
				Screen.width = 1920;
				Screen.height = 1080;
				g.Do("wait 0.5");
			}
			finally
			{
				PGScreenResolutionManager.OnScreenSizeChanged -= seen;
				Screen.width = 1080;
				Screen.height = 1920;
			}
			// The half second at the first size reports nothing; only the switch to 1920x1080 is
			// reported, and only once.
			Assert.Equal(new[] { new Vector2(1920, 1080) }, sizes);
		}
	}

	[Fact]
	public void PlatformHelpersActOnlyOnTheirPlatform()
	{
		using (Game g = Play.Start())
		{
			PGPlatformDisableGO hideOnAndroid = Add<PGPlatformDisableGO>(new GameObject("AndroidOff"));
			// The game runs as Android, so the helper set to Android hides its object and the one
			// set to iOS does not.
			hideOnAndroid.Platform = RuntimePlatform.Android;
			PGPlatformDisableGO hideOnIOS = Add<PGPlatformDisableGO>(new GameObject("IOSOff"));
			hideOnIOS.Platform = RuntimePlatform.IPhonePlayer;

			TextMeshPro tip = Add<TextMeshPro>(new GameObject("Tip"));
			tip.text = "Press Back on PC";
			// With isReplaceText set, searchText "PC" in the label is replaced by Text, giving
			// "Press Back on the phone".
			PGPlatformTMHelper tm = tip.gameObject.AddComponent<PGPlatformTMHelper>();
			tm.Platform = RuntimePlatform.Android;
			tm.m_TeshMesh = tip;
			tm.isReplaceText = true;
			tm.searchText = "PC";
			tm.Text = "the phone";

			GameObject iosButton = new GameObject("AppStore"), androidButton = new GameObject("GooglePlay");
			PGPlatformToggle toggle = Add<PGPlatformToggle>(new GameObject("Store"));
			toggle.Platform1 = RuntimePlatform.IPhonePlayer;
			toggle.m_GameObject1 = iosButton;
			toggle.Platform2 = RuntimePlatform.Android;
			toggle.m_GameObject2 = androidButton;
			// The Android button starts inactive and the iOS button active, so the asserts show
			// the toggle flipping both.
			androidButton.SetActive(false);

			PGPlatformTransformUtil up = Add<PGPlatformTransformUtil>(new GameObject("Raised"));
			up.Platform = RuntimePlatform.Android;
			up.TR = up.transform;
			up.action = ePlatformTransformActions.Add;
			up.Vector = new Vector3(0, 1, 0);

			// All five are woken after their fields are set; the raised object is then toggled
			// once more so its enable runs twice.
			foreach (Component c in new Component[] { hideOnAndroid, hideOnIOS, tm, toggle, up })
				c.gameObject.SetActive(true);
			up.gameObject.SetActive(false);
			up.gameObject.SetActive(true);
			g.Do("wait 0.1");

			Assert.False(hideOnAndroid.gameObject.activeSelf);
			Assert.True(hideOnIOS.gameObject.activeSelf);
			Assert.Equal("Press Back on the phone", tip.text);
			Assert.False(iosButton.activeSelf);
			Assert.True(androidButton.activeSelf);
			// Added again on each enable.
			Assert.Equal(new Vector3(0, 2, 0), up.transform.localPosition);

			// The UV helper logs a mesh's coordinates.
			MeshFilter mesh = Add<MeshFilter>(new GameObject("Quad"));
			// Both UV pairs are set before the helper is added, so the logged line holds both in
			// Vector2's one-decimal format.
			mesh.mesh.uv = new[] { new Vector2(0, 1), new Vector2(1, 0) };
			mesh.gameObject.AddComponent<printUV>();
			mesh.gameObject.SetActive(true);
			Assert.Contains("(0.0, 1.0) (1.0, 0.0)", g.Do("wait 0.1"));
		}
	}
}
