/// <summary>
/// Holds one player's color, body, head and rider costumes, team and player type, and by default
/// starts with fresh color and costume objects, no team and a human player.
/// </summary>
public class PlayerSettings {
	public PlayerColors _Color;

	public CostumeData _BodyCostume;
	public CostumeData _HeadCostume;
	public CostumeData _RiderCostume;

	public TeamColor _Team;
	public PlayerType _PlayerType;

	public PlayerSettings() {
		_Color = new PlayerColors();
		_BodyCostume = new CostumeData();
		_HeadCostume = new CostumeData();
		_RiderCostume = new CostumeData();
		
		_Team = TeamColor.None;
		_PlayerType = PlayerType.Human;
	}
}
