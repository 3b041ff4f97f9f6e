/// <summary>
/// Lets a model be told to refresh its cache through one parameterless call.
/// </summary>
public interface ICachableModel {
	void UpdateCache();
}
