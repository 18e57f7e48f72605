using UnityEngine;

/// <summary>
/// Debug switches for the world. DebugAINodes draws the AI path-finding nodes and paths.
/// </summary>
public class DebugWorldHelper : SingletonBase<DebugWorldHelper>
{
	public bool DebugAINodes;
}
