/*
 * Static queries about the running platform. It maps Unity's RuntimePlatform to eUniPlatform,
 * exposes is* flags, reads the screen orientation and aspect ratio, and parses the iOS major
 * version from SystemInfo.operatingSystem. Nothing is cached: every property reads Unity's state
 * each time it is accessed. UniAspectRatio pairs a width and height with its eAspectRatio and
 * derives RatioNum, which UPUtils.GetAspectRatio compares against.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;

public static class UniPlatform {
	public static double UPVersion = 2.01;
	public static string UPRelease = "Beta 2";

	// Platform Info
	// =============
	public static eUniPlatform platform { 
		// Both Windows and macOS editors map to Editor. Any runtime platform not listed in the
		// switch becomes Unknown.
		get { 
			eUniPlatform value_ = eUniPlatform.Unknown;
			switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					value_ = eUniPlatform.iOS;
					break;
				case RuntimePlatform.OSXPlayer:
					value_ = eUniPlatform.macOS;
					break;
				case RuntimePlatform.WindowsPlayer:
					value_ = eUniPlatform.WinClassic;
					break;
				// All three Windows Store architectures map to the same WinUniversal value.
				case RuntimePlatform.WSAPlayerARM:
				case RuntimePlatform.WSAPlayerX64:
				case RuntimePlatform.WSAPlayerX86:
						{
							value_ = eUniPlatform.WinUniversal;
						}
						break;
				case RuntimePlatform.Android:
						{
							value_ = eUniPlatform.Android;
						}
						break;
				case RuntimePlatform.LinuxPlayer:
						{
							value_ = eUniPlatform.Linux;
						}
						break;
				case RuntimePlatform.TizenPlayer:
						{
							value_= eUniPlatform.Tizen;
						}
						break;
				case RuntimePlatform.XboxOne:
					{
						value_ = eUniPlatform.XBOXOne;
					}
					break;
				case RuntimePlatform.PS4:
					{
						value_ = eUniPlatform.PS4;
					}
					break;
				case RuntimePlatform.PSP2:
					{
						value_ = eUniPlatform.PSVita;
					}
					break;
				case RuntimePlatform.WebGLPlayer:
						{
							value_ = eUniPlatform.WebGL;
						}
						break;

				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					value_ = eUniPlatform.Editor;
					break;
				default:
					value_ = eUniPlatform.Unknown;
					break;
			}

			UPUtils.Log("Platform:"+value_.ToString ());

			return value_;
		}
	}

	public static bool isEditor { get {return Application.isEditor;} }
	public static bool isPlayer { get {return !isEditor;} }
	public static bool isWebGL { get { return Application.platform == RuntimePlatform.WebGLPlayer; } }
	public static bool isiOS { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
	public static bool isAndroid { get { return Application.platform == RuntimePlatform.Android; } }

	/// <summary>
	/// Only the ARM Windows Store player counts here, while platform also maps the x86 and x64
	/// players to WinUniversal. So isMobile covers iOS, Android, Tizen and ARM Windows Store
	/// players.
	/// </summary>
	public static bool isWSA { get { return Application.platform == RuntimePlatform.WSAPlayerARM; } }
	public static bool isTizen { get { return Application.platform == RuntimePlatform.TizenPlayer; } }
	public static bool isMobile { get { return isiOS || isAndroid || isWSA || isTizen; } }

	public static bool isWindowsClassic { get { return Application.platform == RuntimePlatform.WindowsPlayer; } }
	public static bool isLinux { get { return Application.platform == RuntimePlatform.LinuxPlayer; } }
	public static bool isOSX { get { return Application.platform == RuntimePlatform.OSXPlayer; } }
	public static bool isStandAlone { get { return isWindowsClassic || isOSX || isLinux; } }

	public static bool isPS4 { get { return Application.platform == RuntimePlatform.PS4; } }
	public static bool isXBOXOne { get { return Application.platform == RuntimePlatform.XboxOne; } }

	//Device
	public static eiOSDevice iOSDevice { get { return eiOSDevice.NonIOSDevice; } }
	public static bool isiPhone { get { return false; } }
	public static bool isiPad { get { return false; } }
	/// <summary>
	/// Recomputed from Screen.width and Screen.height on every access.
	/// </summary>
	public static eAspectRatio AspectRatio { get { return GetCurrentAspectRatio(); } }

	public static eAspectRatio GetCurrentAspectRatio() {
		// UniScreenRes is a struct, so its fields can be assigned without new before the value is
		// used.
		UniScreenRes res;
		res.width = Screen.width;
		res.height = Screen.height;
		UniAspectRatio aspect = UPUtils.GetAspectRatio(res.width, res.height);
		UPUtils.Log("GetCurrentAspectRatio: " + aspect.ToString());
		return aspect.Ratio;
	}

	/// <summary>
	/// Example: 1024x768 rounds to 1.33 and returns aspect_4x3. 1000x1000 rounds to 1, which is not
	/// in the table, so it returns aspect_Unknown.
	/// </summary>
	public static eAspectRatio CalcAspectRatio(int width, int height) {
		UniAspectRatio aspect = UPUtils.GetAspectRatio(width, height);
		return aspect.Ratio;
	}

	public static eAspectRatio CalcAspectRatio(UniScreenRes res) {
		UniAspectRatio aspect = UPUtils.GetAspectRatio(res.width, res.height);
		return aspect.Ratio;
	}

	/// <summary>
	/// Derived on every access by parsing SystemInfo.operatingSystem through _UPiOSVer.
	/// </summary>
	public static eiOSVersion iOSVersion { get { return _UPiOSVer; } }
	public static bool isiOSVersion8 { get { return _UPiOSVer == eiOSVersion.iOS8; } }
	public static bool isiOSVersion9 { get { return _UPiOSVer == eiOSVersion.iOS9; } }
	public static bool isiOSVersion10 { get { return _UPiOSVer == eiOSVersion.iOS10; } }
	public static bool isiOSVersion11 { get { return _UPiOSVer == eiOSVersion.iOS11; } }

	public static eiOSOrientations Orientation
	{
		get
		{
			// Each handled Unity orientation maps to its own eiOSOrientations value. Any
			// orientation without a case here returns Unknown.
			switch(Screen.orientation)
			{
				case ScreenOrientation.AutoRotation:
					return eiOSOrientations.AutoRotation;
				case ScreenOrientation.Landscape:
					return eiOSOrientations.Landscape;
				case ScreenOrientation.LandscapeRight:
					return eiOSOrientations.LandscapeRight;
				case ScreenOrientation.Portrait:
					return eiOSOrientations.Portrait;
				case ScreenOrientation.PortraitUpsideDown:
					return eiOSOrientations.UpsideDown;
				default:
					return eiOSOrientations.Unknown;
			}
		}
	}

	/// <summary>
	/// isScrOriPortrait and isScrOriLandscape include their upside-down and right-hand variants.
	/// The other flags test one exact orientation.
	/// </summary>
	public static bool isScrOriPortrait { get { return Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown; } }
	public static bool isScrOriPortraitUpsideDown { get { return Screen.orientation == ScreenOrientation.PortraitUpsideDown; } }
	public static bool isScrOriLandscape { get { return Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight; } }
	public static bool isScrOriLandscapeRight { get { return Screen.orientation ==  ScreenOrientation.LandscapeRight; } }
	public static bool isScrOriAutoRotation { get { return Screen.orientation == ScreenOrientation.AutoRotation; } }

	static eiOSVersion _UPiOSVer {
		get
		{
			
			// Only majors 7 to 11 get a named value. A 0, which _UPGetiOSVersion returns for
			// non-iOS strings or failed parses, becomes NonIOS, and any other number becomes
			// Unknown.
			switch(_UPGetiOSVersion())
			{
				case 0:
					return eiOSVersion.NonIOS;
				case 7:
					return eiOSVersion.iOS7;
				case 8:
					return eiOSVersion.iOS8;
				case 9:
					return eiOSVersion.iOS9;
				case 10:
					return eiOSVersion.iOS10;
				case 11:
					return eiOSVersion.iOS11;
				default:
					return eiOSVersion.Unknown;
			}
		}
	}

	/// <summary>
	/// Expects text such as "iPhone OS 10.3.1". The 10-character prefix "iPhone OS " is removed,
	/// leaving "10.3.1", and the part before the first dot, "10", is parsed.
	/// </summary>
	static int _UPGetiOSVersion() {
		string os = SystemInfo.operatingSystem;
		int value = 0;
		if(os.StartsWith("iPhone OS"))                 
		{
			os = os.Remove(0, 10);
			// The remaining text must contain a dot. Without one, IndexOf returns -1 and Substring
			// throws.
			int i = os.IndexOf(".");
			os = os.Substring(0, i);
			// A failed parse leaves value at 0, so the result reads as non-iOS.
			int.TryParse(os, out value);
		}
		UPUtils.Log("iosversion: "+ value.ToString());
		return value;
	}
}

public class UniAspectRatio {
	public UniAspectRatio(int _w, int _h, eAspectRatio _ratio) {
		this.w = _w;
		this.h = _h;
		this.Ratio = _ratio;
	}

	public int w { get; set; }
	public int h { get; set; }
	public eAspectRatio Ratio { get; set; }
	/// <summary>
	/// Returns w/h rounded to two decimals, e.g. 16 and 10 give 1.6. A zero or negative side gives
	/// 0, which the 0x0 unknown entry reports.
	/// </summary>
	public double RatioNum {
		get { 
			if(this.w > 0 && this.h > 0) {
				return Math.Round((double)this.w / (double)this.h, 2);
			} else {
				return 0;
			}
		}
		// The ratio always follows w and h, so an assigned value is not kept.
		set { }
	}
}
