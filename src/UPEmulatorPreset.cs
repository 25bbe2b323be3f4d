/*
 * Holds data describing an emulated device: preset name, platform, edition, iOS device and
 * orientation, OS version string and screen size. Each constructor fills a different subset of
 * these and sets the rest to fixed defaults. The first two constructors use -1 to mark an unset
 * screen width or height.
 */
using System;

public class UPEmulatorPreset
{
	public UPEmulatorPreset() {
		this.PresetName = "Untitled Preset";
		this.Platform = eUniPlatform.Unknown;
		this.Edition = eUniEdition.All;
		this.IOSDevice = eiOSDevice.Unknown;
		this.IOSOrientations = eiOSOrientations.Unknown;
		this.OSVersion = "1.0.0";
		this.ScreenWidth = -1;
		this.ScreenHeight = -1;
	}

	public UPEmulatorPreset(string presetName) {
		this.PresetName = presetName;
		this.Platform = eUniPlatform.Unknown;
		this.Edition = eUniEdition.All;
		this.IOSDevice = eiOSDevice.Unknown;
		this.IOSOrientations = eiOSOrientations.Unknown;
		this.OSVersion = "1.0.0";
		this.ScreenWidth = -1;
		this.ScreenHeight = -1;
	}

	/// <summary>
	/// IOSDevice is set to Unknown here. Only the overload that takes an eiOSDevice assigns a
	/// device.
	/// </summary>
	public UPEmulatorPreset(string presetName, eUniPlatform platform, eUniEdition edition, eiOSOrientations iosorientation, string osversion, int screenwidth, int screenheight) {
		this.PresetName = presetName;
		this.Platform = platform;
		this.Edition = edition;
		this.IOSDevice = eiOSDevice.Unknown;
		this.IOSOrientations = iosorientation;
		this.OSVersion = osversion;
		this.ScreenWidth = screenwidth;
		this.ScreenHeight = screenheight;
	}

	/// <summary>
	/// Same as the previous overload but without an orientation, so IOSOrientations stays Unknown.
	/// </summary>
	public UPEmulatorPreset(string presetName, eUniPlatform platform, eUniEdition edition, string osversion, int screenwidth, int screenheight) {
		this.PresetName = presetName;
		this.Platform = platform;
		this.Edition = edition;
		this.IOSDevice = eiOSDevice.Unknown;
		this.IOSOrientations = eiOSOrientations.Unknown;
		this.OSVersion = osversion;
		this.ScreenWidth = screenwidth;
		this.ScreenHeight = screenheight;
	}
	/// <summary>
	/// This overload does not assign ScreenWidth or ScreenHeight. They keep the int default of 0,
	/// not the -1 that the other constructors use.
	/// </summary>
	public UPEmulatorPreset(string presetName, eUniPlatform platform, eUniEdition edition, eiOSDevice iosdevice, eiOSOrientations iosorientation, string osversion) {
		this.PresetName = presetName;
		this.Platform = platform;
		this.Edition = edition;
		this.IOSDevice = iosdevice;
		this.IOSOrientations = iosorientation;
		this.OSVersion = osversion;
	}

	public string PresetName { get; set; }
	public eUniPlatform Platform { get; set; }
	public eUniEdition Edition { get; set; }
	public eiOSDevice IOSDevice { get; set; }
	public eiOSOrientations IOSOrientations { get; set; }
	public String OSVersion { get; set; }
	public Int32 ScreenWidth { get; set; }
	public Int32 ScreenHeight { get; set; }

}
