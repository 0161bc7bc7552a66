// Stand-in for the PlayHaven SDK's PlayHavenManager: there is no ad network, so each content request is
// logged as the placement a player would have been shown.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenManager : MonoBehaviour
	{
		private static PlayHavenManager instance;

		/// <summary>
		/// The one a scene holds, else one made on first use and kept across scene loads.
		/// </summary>
		public static PlayHavenManager Instance
		{
			get
			{
				if (!instance)
				{
					GameObject go = new GameObject();
					go.name = "PlayHavenManager";
					instance = go.AddComponent<PlayHavenManager>();
					DontDestroyOnLoad(go);
				}
				return instance;
			}
		}

		private void Awake()
		{
			instance = this;
		}

		public void OpenNotification()
		{
			Debug.Log("placement requested: notification");
		}

		public void Open()
		{
			Debug.Log("placement requested: open");
		}

		public void ContentRequest(string placement)
		{
			Debug.Log("placement requested: " + placement);
		}

		public void ContentRequest(int requestId)
		{
			Debug.Log("placement requested: preloaded request " + requestId);
		}
	}
}
