// Stand-in for the engine's character motor script: it only holds the jump input that PlayerClickListener sets.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public bool inputJump;
}
