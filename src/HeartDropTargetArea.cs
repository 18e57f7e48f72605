/*
 * Raises TargetTriggered when a collider entering this trigger meets the configured condition: a
 * player-tagged object, a collider tagged Spear, or one named collisionspot.
 */
using UnityEngine;

public class HeartDropTargetArea : MonoBehaviour {
	[SerializeField] private HeartDropTriggerCondition _TriggerCondition;

	public event System.Action TargetTriggered;

	private void OnTriggerEnter(Collider other){
		if (CheckTriggerCondition(other) && TargetTriggered != null) {
			TargetTriggered();
		}
	}

	private bool CheckTriggerCondition(Collider other){
		switch (_TriggerCondition) {
			case HeartDropTriggerCondition.Narwhal:
				return other.gameObject.IsPlayerByTag();
			case HeartDropTriggerCondition.Tusk:
				return other.CompareTag("Spear");
			case HeartDropTriggerCondition.TuskTip:
				return other.name == "collisionspot";
			// Any other condition never triggers.
			default:
				return false;
		}
	}
}
