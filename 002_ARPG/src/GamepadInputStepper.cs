using UnityEngine;

/// <summary>
/// Steps GamepadInput once a frame; GamepadInput.Start adds it to the object "GamepadInput.Step()".
/// </summary>
public class GamepadInputStepper : MonoBehaviour {
	private void Update() {
		GamepadInput.Step();
	}
}
