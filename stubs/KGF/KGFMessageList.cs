// Stand-in for KGF's KGFMessageList (Kolmich Game Framework): the result type of
// KGFIValidator.Validate(); nothing reads its contents.
public class KGFMessageList
{
}
