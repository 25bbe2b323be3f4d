// Stand-in for Google Play Games' saved-state API types (GooglePlayGames.BasicApi, GooglePlayGames.OurUtils).
namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Declares none of the callbacks the plug-in's listener has.
	/// </summary>
	public interface OnStateLoadedListener
	{
	}

	public interface AppStateClient
	{
		void LoadState(int slot, OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null) throw new System.ArgumentNullException();
			return value;
		}
	}
}
