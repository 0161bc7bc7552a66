// Stand-in for the PlayHaven SDK's PlayHavenContentRequester component: PlayHavenController only
// declares a field of it; requests go through PlayHavenManager.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenContentRequester : MonoBehaviour
	{
	}
}
