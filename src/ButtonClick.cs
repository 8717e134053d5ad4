/*
 * Plays the button_click sound each time the animator enters the state this behaviour is attached
 * to.
 */
using UnityEngine;

public class ButtonClick : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		AudioManager.instance.Play("button_click");
	}
}
