// Stand-in for Steamworks.NET's SteamAPI: a queue of answers delivered to Callback<T> and CallResult<T> on RunCallbacks, no Steam client.
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>What Callback<T> offers the dispatcher: the answers of its type.</summary>
	internal interface ISteamCallbackTarget
	{
		void Deliver(object payload);
	}

	/// <summary>What CallResult<T> offers the dispatcher: the answer of the one call it is set on.</summary>
	internal interface ISteamCallResultTarget
	{
		ulong BoundCall { get; set; }
		void Deliver(object payload);
	}

	public static class SteamAPI
	{
		private struct Answer
		{
			public object Payload;
			/// <summary>The call this answers, or 0 for an answer that goes to every Callback of its type.</summary>
			public ulong Call;
		}

		/// <summary>Guards the queue, the registrations and the in-memory Steam data (RunCallbacks may come from a timer thread).</summary>
		internal static readonly object Sync = new object();

		private static Queue<Answer> s_answers = new Queue<Answer>();
		private static readonly List<ISteamCallbackTarget> s_callbacks = new List<ISteamCallbackTarget>();
		private static readonly Dictionary<ulong, ISteamCallResultTarget> s_callResults = new Dictionary<ulong, ISteamCallResultTarget>();
		private static ulong s_lastCall;
		private static int s_generation;

		/// <summary>
		/// Delivers the answers queued before this call, in order; answers queued by the handlers wait for the
		/// next call. An answer to a call goes to the CallResult set on that call (dropped if none is), any
		/// other answer to every Callback of its type.
		/// </summary>
		public static void RunCallbacks()
		{
			Answer[] batch;
			int generation;
			lock (Sync)
			{
				if (s_answers.Count == 0)
					return;
				batch = s_answers.ToArray();
				s_answers.Clear();
				generation = s_generation;
			}

			int next = 0;
			try
			{
				while (next < batch.Length)
				{
					Answer answer = batch[next++];
					ISteamCallbackTarget[] callbacks = null;
					ISteamCallResultTarget callResult = null;
					lock (Sync)
					{
						if (generation != s_generation)
							return;
						if (answer.Call == 0)
						{
							callbacks = s_callbacks.ToArray();
						}
						else if (s_callResults.TryGetValue(answer.Call, out callResult))
						{
							s_callResults.Remove(answer.Call);
							callResult.BoundCall = 0;
						}
					}

					if (callbacks != null)
					{
						foreach (ISteamCallbackTarget callback in callbacks)
							callback.Deliver(answer.Payload);
					}
					else if (callResult != null)
					{
						callResult.Deliver(answer.Payload);
					}
				}
			}
			finally
			{
				// A handler threw: the answers after it stay queued, ahead of newer ones.
				if (next < batch.Length)
				{
					lock (Sync)
					{
						if (generation == s_generation)
						{
							Queue<Answer> rest = new Queue<Answer>();
							for (int i = next; i < batch.Length; i++)
								rest.Enqueue(batch[i]);
							foreach (Answer newer in s_answers)
								rest.Enqueue(newer);
							s_answers = rest;
						}
					}
				}
			}
		}

		/// <summary>Drops the registered Callbacks, the CallResult bindings and the queued answers; the stored stats, achievements and leaderboards stay.</summary>
		internal static void Reset()
		{
			lock (Sync)
			{
				s_answers.Clear();
				s_callbacks.Clear();
				s_callResults.Clear();
				s_generation++;
			}
		}

		/// <summary>Queues an answer for every Callback of its type.</summary>
		internal static void Post(object payload)
		{
			lock (Sync)
				s_answers.Enqueue(new Answer { Payload = payload, Call = 0 });
		}

		/// <summary>Queues the answer of a new call and returns the call's handle.</summary>
		internal static SteamAPICall_t PostCall(object payload)
		{
			lock (Sync)
			{
				ulong call = ++s_lastCall;
				s_answers.Enqueue(new Answer { Payload = payload, Call = call });
				return new SteamAPICall_t(call);
			}
		}

		internal static void Register(ISteamCallbackTarget callback)
		{
			lock (Sync)
				s_callbacks.Add(callback);
		}

		/// <summary>Sets a CallResult on a call, leaving the call it was set on before.</summary>
		internal static void Bind(ISteamCallResultTarget callResult, ulong call)
		{
			lock (Sync)
			{
				ulong old = callResult.BoundCall;
				ISteamCallResultTarget bound;
				if (old != 0 && s_callResults.TryGetValue(old, out bound) && bound == callResult)
					s_callResults.Remove(old);
				callResult.BoundCall = call;
				if (call != 0)
					s_callResults[call] = callResult;
			}
		}
	}
}
