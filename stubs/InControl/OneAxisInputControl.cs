// Stand-in for InControl's OneAxisInputControl: one analog value (a stick axis) that the host sets, no hardware.
using UnityEngine;

namespace InControl {
	public class OneAxisInputControl {
		// Above this absolute value the control counts as pressed.
		const float PressThreshold = 0.5f;

		// Whether the control was pressed in the frame before the pending change, and the frame
		// that change belongs to.
		bool pressedBefore;
		int changedFrame = -1;

		public float Value { get; private set; }

		internal bool IsPressed { get { return Mathf.Abs(Value) > PressThreshold; } }

		// Host-facing. Input changes between frames, so the new value belongs to the next frame.
		// Several changes before that frame count as one, measured from the last frame's state.
		public void SetValue(float value) {
			int frame = Time.frameCount + 1;
			if (changedFrame != frame) {
				pressedBefore = IsPressed;
				changedFrame = frame;
			}
			Value = value;
		}

		// True only during the frame in which the control went from released to pressed.
		protected bool BecamePressedThisFrame {
			get { return IsPressed && !pressedBefore && Time.frameCount == changedFrame; }
		}

		public static implicit operator float(OneAxisInputControl control) { return control.Value; }
	}
}
