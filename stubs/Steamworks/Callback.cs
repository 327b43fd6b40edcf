// Stand-in for Steamworks.NET's Callback<T> and CallResult<T>: handlers that SteamAPI.RunCallbacks calls with the stand-in's answers.
namespace Steamworks
{
	/// <summary>Receives every answer of type T from the next SteamAPI.RunCallbacks on, for as long as the process (or until SteamAPI.Reset).</summary>
	public sealed class Callback<T> : ISteamCallbackTarget where T : struct
	{
		public delegate void DispatchDelegate(T param);

		private readonly DispatchDelegate m_Func;

		private Callback(DispatchDelegate func)
		{
			m_Func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>(func);
			SteamAPI.Register(callback);
			return callback;
		}

		void ISteamCallbackTarget.Deliver(object payload)
		{
			if (payload is T value && m_Func != null)
				m_Func(value);
		}
	}

	/// <summary>Receives the answer of the one call it was last Set on.</summary>
	public sealed class CallResult<T> : ISteamCallResultTarget where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private APIDispatchDelegate m_Func;
		private ulong m_hAPICall;

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		/// <summary>Waits for the answer of hAPICall instead of any earlier call; a given func replaces the handler.</summary>
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
				m_Func = func;
			SteamAPI.Bind(this, hAPICall.m_SteamAPICall);
		}

		ulong ISteamCallResultTarget.BoundCall
		{
			get { return m_hAPICall; }
			set { m_hAPICall = value; }
		}

		void ISteamCallResultTarget.Deliver(object payload)
		{
			if (payload is T value && m_Func != null)
				m_Func(value, false);
		}
	}
}
