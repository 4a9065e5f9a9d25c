// Replacement for the JSONObject Unity asset (not served): the members that the game data code calls beyond JSONObject.cs (field lookup).
public partial class JSONObject
{
	/// <summary>Whether this object has a field of that name.</summary>
	public bool HasField(string name)
	{
		return keys.Contains(name);
	}
}
