// Stand-in for the PlayHaven cross-promotion ad service, not rebuilt: a content request only prints
// that content was asked for.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenContentRequester : MonoBehaviour
	{
		public void Request() { Debug.Log("[playhaven] content requested by " + name); }
	}
}
