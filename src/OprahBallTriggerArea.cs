/*
 * When the object named POTASH enters this trigger its OprahBall timer stops and may set a best
 * time; leaving restarts that timer from zero.
 */
using UnityEngine;

public class OprahBallTriggerArea : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.collider.gameObject.name == "POTASH")
		{
			other.GetComponent<OprahBall>().StopTimer();
			Debug.Log("OPRAH IS HERE");
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.collider.gameObject.name == "POTASH")
		{
			other.GetComponent<OprahBall>().StartTimer();
		}
	}
}
