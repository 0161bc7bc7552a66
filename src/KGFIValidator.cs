/// <summary>
/// Single method that validates and returns results as a KGFMessageList.
/// </summary>
public interface KGFIValidator
{
	KGFMessageList Validate();
}
