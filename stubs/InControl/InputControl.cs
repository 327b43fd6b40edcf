// Stand-in for InControl's InputControl: a button or trigger whose value the host sets, with a one-frame WasPressed.
namespace InControl {
	public class InputControl : OneAxisInputControl {
		public bool WasPressed { get { return BecamePressedThisFrame; } }

		public static implicit operator bool(InputControl control) { return control.IsPressed; }
	}
}
