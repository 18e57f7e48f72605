using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Empty receivers, so callback names sent to this object find a method.
/// </summary>
public class MoveableDoor : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void MovedPiece()
	{
	}
	
	public void UpdatedPiece()
	{
	}
	
	public void CompletedPiece()
	{
	}
}
