// Stand-in for the Simple Side-Menu plug-in (namespace DanielLochner.Assets.SimpleSideMenu): src only imports the namespace.
namespace DanielLochner.Assets.SimpleSideMenu
{
	internal static class SimpleSideMenuStandIn { }
}
