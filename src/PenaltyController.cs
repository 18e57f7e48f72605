/*
 * Spawns a prefab copy showing a time penalty at a world position and returns it to the caller.
 */
using UnityEngine;

public class PenaltyController : MonoBehaviour
{
	public GameObject _PenaltyTimePrefab;
	
	public GameObject SpawnPenaltyTime(int penalty, Vector3 position)
	{
		
		GameObject penaltyClone = Instantiate(_PenaltyTimePrefab, position, Quaternion.identity) as GameObject;
		// For a penalty of 5 the text is "+5sec". The prefab needs UILabel, WorldSpaceLabel and
		// PenaltyTime components, since each is fetched without a null check.
		penaltyClone.GetComponent<UILabel>().text = "+" + penalty + "sec";
		
		penaltyClone.GetComponent<WorldSpaceLabel>().SetWorldPosition( position );
		penaltyClone.GetComponent<WorldSpaceLabel>().ConvertToWorldPosition();
		penaltyClone.GetComponent<PenaltyTime>().StartPosition = position;
		
		return penaltyClone;
	}
}
