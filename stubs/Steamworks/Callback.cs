// Stand-in for Steamworks.NET's Callback<T> and CallResult<T>: handlers that SteamAPI.RunCallbacks calls with the stand-in's answers.
namespace Steamworks
{
	// Receives every answer of type T from the next SteamAPI.RunCallbacks on.
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		public static Callback<T> Create(DispatchDelegate func)
		{
			SteamAPI.s_callbacks.Add(payload => { if (payload is T) func((T)payload); });
			return new Callback<T>();
		}
	}

	// Receives the answer of the call it is set on.
	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate m_Func;

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
				m_Func = func;
			SteamAPI.s_callResults[hAPICall.m_SteamAPICall] = payload => m_Func((T)payload, false);
		}
	}
}
