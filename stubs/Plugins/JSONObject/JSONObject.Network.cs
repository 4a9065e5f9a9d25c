// Replacement for the JSONObject Unity asset (not served): the members that the network code calls beyond JSONObject.cs (an empty object).
public partial class JSONObject
{
	/// <summary>An empty value (type NULL, no children), as the asset's parameterless constructor makes.</summary>
	public JSONObject() : this(Type.NULL) { }
}
