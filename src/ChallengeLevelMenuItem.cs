/*
 * Fills a challenge level menu entry from stored level data: the title and object name, the
 * allowed game versions on the attached DemoMenuItem, the best recorded time, and the medal that
 * time earns. Highlighting the entry makes its level current in ChallengeLevelManager.
 */
using UnityEngine;

public class ChallengeLevelMenuItem : MonoBehaviour {
	[SerializeField] 
	private UILabel _Title;
  
  [SerializeField]
  private ChallengeMedal _Medal;
  
  [SerializeField]
  private UILabel _TimeLabel;
	
	private ChallengeLevelStoredData _LevelInfo;
	
	public void SetLevelInfo(ChallengeLevelStoredData levelInfo) {
		_LevelInfo = levelInfo;
		
    SetTitle(_LevelInfo.title);
    
    DemoMenuItem demoMenuItem = GetComponent<DemoMenuItem>();
    demoMenuItem.AllowedGameVersions = _LevelInfo.allowedGameVersions;
    
    // A null score means no recorded time, so the label shows zero formatted as game time, while
    // the medal type is looked up from the level's medal times using that null.
    float? timeForLevel = SingletonBase<ChallengeScoreController>.Instance.GetLevelScore(levelInfo.id);
    
    SetTimeLabel(timeForLevel);
    SetMedal(timeForLevel);
	}
  
  private void SetTitle(string levelTitle) {
    if (_Title == null) {
      return;
    }
    
    _Title.text = ChallengeLevelManager.GetLevelNameKey(levelTitle);
    name = levelTitle;
  }
  
  private void SetTimeLabel(float? time) {
    string timeText;
    if (time.HasValue) {
      timeText = StringFormatter.FormatGameTime(time.Value);
    } else {
      timeText = StringFormatter.FormatGameTime(0f);
    }
    
    SetTimeLabel(timeText);
  }
  
  private void SetTimeLabel(string formattedTime) {
    if (_TimeLabel == null) {
      return;
    }
    
    _TimeLabel.text = formattedTime;
  }
  
  private void SetMedal(float? timeForLevel) {
    MedalType medalType = _LevelInfo.medalTimes.GetMedalType(timeForLevel);

    if (_Medal == null) {
      return;
    }
    
    _Medal.SetMedalType(medalType);
  }
	
	private void OnHighlight() {
		ChallengeLevelManager.SetCurrentLevelByName(_LevelInfo.systemName);
	}
}
