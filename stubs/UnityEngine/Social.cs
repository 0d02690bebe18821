// Stand-in for Unity's UnityEngine.SocialPlatforms: the local user interface a social platform (Google
// Play Games here) hands out, with only the members the scripts call.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}
