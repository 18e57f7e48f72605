/*
 * Chooses the lava texture for the current level. On Awake it takes the first entry whose WorldId
 * equals the level's world category and assigns its texture to this renderer's material. With no
 * entries or no match, the material is left unchanged.
 */
using UnityEngine;
using System.Linq;

public class BombLavaColorChanger : MonoBehaviour
{
	[SerializeField]
		private BombWorldLavaColor[] _LavaColors;
	
	private void Awake()
	{
		Level currentLevel = SingletonBase<LevelManager>.Instance.CurrentLevel;
		if(_LavaColors == null)
			return;
		
		BombWorldLavaColor foundInfo = _LavaColors.FirstOrDefault(lavaInfo => lavaInfo.WorldId == currentLevel.WorldCategory);
		if(foundInfo == null)
			return;
		
		renderer.material.mainTexture = foundInfo.LavaTexture;
	}
}

[System.Serializable]
public class BombWorldLavaColor
{
	public Texture2D LavaTexture;
	public int WorldId;
}
