/*
 * Sets a tk2d camera's field of view from serialized entries that pair platforms and aspect
 * ratios. Awake uses the first entry matching both the current platform and the aspect ratio. If
 * nothing matches, or there is no camera, the setting is left as it is.
 */
using UnityEngine;

using System.Collections.Generic;

public class Change3DUICameraFOV : MonoBehaviour 
{
	[SerializeField]
	private List< PlatformFieldOfView > _FieldsOfView;
	
	private PlatformFieldOfView _CurrentFieldOFView;
	private tk2dCamera _CurrentCamera;


	// Use this for initialization
	void Awake () 
	{
		foreach(PlatformFieldOfView fov in _FieldsOfView)
		{
			if(PlatformController.IsItemOnPlatform(fov.RuntimePlatform) 
				&& Aspect2D.IsSameAsCurrentAspectRatio(fov.Aspect))
			{
				_CurrentFieldOFView = fov;
				// List order sets priority: an earlier matching entry wins.
				break;
			}
		}
	
		_CurrentCamera = GetComponent< tk2dCamera >();
		if(_CurrentFieldOFView != null && _CurrentCamera != null)
		{
			_CurrentCamera.SettingsRoot.CameraSettings.fieldOfView = _CurrentFieldOFView.FieldOfView;
		}
	}
}

[System.Serializable]
public class PlatformFieldOfView
{
	[EnumFlags]
	public CustomRuntimePlatforms RuntimePlatform;
	
	[EnumFlags]
	public AspectRatio Aspect;
	
	public int FieldOfView;
}
