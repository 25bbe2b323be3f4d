// Stand-in for the CYVOLIO utility library (namespace CYVOLIO): src only imports the namespace.
namespace CYVOLIO
{
	internal static class CyvolioStandIn { }
}
