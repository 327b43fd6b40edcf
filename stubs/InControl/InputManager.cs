// Stand-in for InControl's InputManager: a host-set active device, no real gamepads.
namespace InControl {
	public static class InputManager {
		static InputDevice activeDevice = new InputDevice("None");

		// Never null: without a device plugged in by the host, a device named "None" with
		// every control at 0. Setting null puts a fresh "None" device back.
		public static InputDevice ActiveDevice {
			get { return activeDevice; }
			set { activeDevice = value ?? new InputDevice("None"); }
		}
	}
}
