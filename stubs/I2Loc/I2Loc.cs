// Stand-in for the I2 Localization plug-in (namespace I2.Loc): src only imports the namespace.
namespace I2.Loc
{
	internal static class I2LocStandIn { }
}
