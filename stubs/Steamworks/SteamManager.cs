// Stand-in for the SteamManager component from the Steamworks.NET sample: always initialized, pumps SteamAPI.RunCallbacks every frame.
using UnityEngine;

namespace Steamworks
{
	public class SteamManager : MonoBehaviour
	{
		private static SteamManager s_instance;

		/// <summary>Always true; asking makes sure one live SteamManager exists, kept across scene loads.</summary>
		public static bool Initialized
		{
			get
			{
				if (s_instance == null)
				{
					SteamManager manager = new GameObject("SteamManager").AddComponent<SteamManager>();
					s_instance = manager;
					Object.DontDestroyOnLoad(manager.gameObject);
				}
				return true;
			}
		}

		private void Awake()
		{
			if (s_instance == null)
				s_instance = this;
		}

		private void Update()
		{
			SteamAPI.RunCallbacks();
		}
	}
}
