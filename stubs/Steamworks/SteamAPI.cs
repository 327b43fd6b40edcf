// Stand-in for Steamworks.NET's SteamAPI: a queue of answers delivered to Callback<T> and CallResult<T> on RunCallbacks, no Steam client.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		// Each answer with the call it answers; 0 stands for an answer to every Callback of its type.
		static readonly Queue<KeyValuePair<ulong, object>> s_answers = new Queue<KeyValuePair<ulong, object>>();
		internal static readonly List<Action<object>> s_callbacks = new List<Action<object>>();
		internal static readonly Dictionary<ulong, Action<object>> s_callResults = new Dictionary<ulong, Action<object>>();
		static ulong s_lastCall;

		// Delivers the answers queued before this call; those that the handlers queue wait for the next one.
		public static void RunCallbacks()
		{
			KeyValuePair<ulong, object>[] batch = s_answers.ToArray();
			s_answers.Clear();
			foreach (KeyValuePair<ulong, object> answer in batch)
			{
				Action<object> callResult;
				if (answer.Key == 0)
				{
					foreach (Action<object> callback in s_callbacks.ToArray())
						callback(answer.Value);
				}
				else if (s_callResults.TryGetValue(answer.Key, out callResult))
				{
					s_callResults.Remove(answer.Key);
					callResult(answer.Value);
				}
			}
		}

		// Drops the handlers and the queued answers; the stored stats, achievements and leaderboards stay.
		internal static void Reset()
		{
			s_answers.Clear();
			s_callbacks.Clear();
			s_callResults.Clear();
		}

		internal static void Post(object payload)
		{
			s_answers.Enqueue(new KeyValuePair<ulong, object>(0, payload));
		}

		// Queues the answer of a new call and returns the call's handle.
		internal static SteamAPICall_t PostCall(object payload)
		{
			s_answers.Enqueue(new KeyValuePair<ulong, object>(++s_lastCall, payload));
			return new SteamAPICall_t(s_lastCall);
		}
	}
}
