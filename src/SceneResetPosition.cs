/*
 * Returns this object to the position it had when last enabled, with gravity on, whenever
 * PreGameState raises OnLoadedMatch. The handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class SceneResetPosition : MonoBehaviour {
    private Vector3 originalPosition;

    // Use this for initialization
    void Start ()
    {
        PreGameState.OnLoadedMatch += SceneReset;
    }

    void OnDestroy()
    {
        PreGameState.OnLoadedMatch -= SceneReset;
    }

    void OnEnable()
    {
        SingletonBase<WorldManager>.Instance.AddResetObject(this.gameObject);
        originalPosition = transform.position;
        rigidbody.useGravity = true;
    }

    void Update () {
	
	}

    void SceneReset()
    {
        transform.position = originalPosition;
        rigidbody.useGravity = true;
    }
}
