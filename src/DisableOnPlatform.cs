/*
 * Both Unity callbacks have empty bodies, so attaching this component does nothing.
 */
using UnityEngine;

public class DisableOnPlatform : MonoBehaviour 
{
	private void Start()
	{

    }

	private void OnEnable()
	{
	}
}
