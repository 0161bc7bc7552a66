// Stand-in for the PlayHaven SDK's DismissType: only named by a PlayHavenController handler that
// nothing calls.
namespace PlayHaven
{
	public enum DismissType
	{
	}
}
