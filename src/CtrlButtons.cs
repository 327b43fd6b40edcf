// Indexes of GamepadManager.CtrlDependentButtonName.
public enum CtrlButtons {
	Confirm = 0,
	Exit = 1
}
