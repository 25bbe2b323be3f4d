/// <summary>
/// Where a PGDataStore keeps its JSON when not in a file: saved and loaded by key.
/// </summary>
public interface IPGDataStoreProvider
{
	void Save(string key, string value);
	string Load(string key);
}
