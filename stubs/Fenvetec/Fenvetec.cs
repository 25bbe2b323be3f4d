// Stand-in for the Fenvetec utility library (namespace Fenvetec): src only imports the namespace.
namespace Fenvetec
{
	internal static class FenvetecStandIn { }
}
