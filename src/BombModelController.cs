/*
 * Animates the bomb model. The lava sphere spins every frame about a random axis chosen on Awake.
 * It starts at unit scale and can be tweened back to its authored scale, and StartShake plays a
 * fixed shake animation.
 */
using UnityEngine;

public class BombModelController : MonoBehaviour 
{
	[SerializeField]
		private GameObject _LavaSphere;
		
	private Vector3 _RotationDirection;
	private Vector3 _LavaRotationDirection;
	private Vector3 _OriginalLavaScale;

	private void Awake()
	{
		_LavaRotationDirection = VectorE.GetRandomVector3(0, 7);
		_OriginalLavaScale = _LavaSphere.transform.localScale;
		_LavaSphere.transform.localScale = Vector3.one;
	}

	public void ScaleUpLava(float time)
	{
		iTween.ScaleTo(_LavaSphere, iTween.Hash("scale", _OriginalLavaScale, "time", time * 1.3f, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void StartShake(float time)
	{
		Animator animator = GetComponent<Animator>();
		animator.Play("bombShakeAnimation1");
	}
	
	private void Update()
	{
		RotateLava();
	}
	
	private void RotateLava()
	{
		// Rotates by the Euler angles in the vector once per frame, so the spin speed follows the
		// frame rate.
		_LavaSphere.transform.Rotate(_LavaRotationDirection, Space.World);
	}
}
