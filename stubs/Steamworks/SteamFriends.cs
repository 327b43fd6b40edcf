// Stand-in for Steamworks.NET's SteamFriends: the player's name, from the STEAM_PERSONA_NAME environment variable.
using System;

namespace Steamworks
{
	public static class SteamFriends
	{
		/// <summary>STEAM_PERSONA_NAME when set and not empty, else "Player".</summary>
		public static string GetPersonaName()
		{
			string name = Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME");
			return string.IsNullOrEmpty(name) ? "Player" : name;
		}
	}
}
