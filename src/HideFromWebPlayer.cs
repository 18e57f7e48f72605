/*
 * Defines empty OnEnable, Start and Update callbacks, so attaching it changes nothing.
 */
using UnityEngine;

public class HideFromWebPlayer : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
