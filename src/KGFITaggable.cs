/// <summary>
/// Implementers return their tags as an array of strings.
/// </summary>
public interface KGFITaggable
{
	string[] GetTags();
}
