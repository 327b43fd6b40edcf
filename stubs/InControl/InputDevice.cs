// Stand-in for InControl's InputDevice: a named set of controls that the host sets, no real gamepad behind it.
namespace InControl {
	public class InputDevice {
		// The menu (start) button; callers only see its MenuWasPressed edge.
		readonly InputControl menu = new InputControl();

		public InputDevice(string name) {
			Name = name;
		}

		public string Name { get; private set; }

		public InputControl Action1 { get; } = new InputControl();
		public InputControl Action2 { get; } = new InputControl();
		public InputControl Action3 { get; } = new InputControl();
		public InputControl Action4 { get; } = new InputControl();

		public InputControl DPadUp { get; } = new InputControl();
		public InputControl DPadDown { get; } = new InputControl();
		public InputControl DPadLeft { get; } = new InputControl();
		public InputControl DPadRight { get; } = new InputControl();

		public InputControl LeftBumper { get; } = new InputControl();
		public InputControl RightBumper { get; } = new InputControl();
		public InputControl LeftTrigger { get; } = new InputControl();
		public InputControl RightTrigger { get; } = new InputControl();

		public OneAxisInputControl LeftStickX { get; } = new OneAxisInputControl();
		public OneAxisInputControl LeftStickY { get; } = new OneAxisInputControl();
		public OneAxisInputControl RightStickX { get; } = new OneAxisInputControl();
		public OneAxisInputControl RightStickY { get; } = new OneAxisInputControl();

		public bool MenuWasPressed { get { return menu.WasPressed; } }

		// Host-facing: press or release the menu button; like SetValue, it counts from the next frame.
		public void SetMenu(bool pressed) {
			menu.SetValue(pressed ? 1f : 0f);
		}
	}
}
