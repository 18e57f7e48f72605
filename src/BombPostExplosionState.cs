/*
 * After the explosion, removes the bomb from the level's points of interest at once and destroys
 * it three seconds later.
 */
using UnityEngine;
using System.Collections;

public class BombPostExplosionState : BombBaseState 
{
	public override void Enter()
	{
		base.Enter();
		StartCoroutine(DisableBombObject());
	}
	
	private IEnumerator DisableBombObject()
	{
		RemoveAsPointOfInterest();
		yield return new WaitForSeconds(3.0f);
		Destroy(gameObject);
	}
}
