/*
 * Holds an achievement's enum name and display text, which only the two-argument constructor sets,
 * plus a settable integer ID mapping; the parameterless constructor leaves all three at their
 * defaults.
 */
using UnityEngine;

public class Achievement
{
    AchievementName achievementName;
    string displayName;
    
    int idMapping;
    
    public Achievement( AchievementName name, string displayName)
    {
        this.achievementName = name;
        this.displayName = displayName;
    }
    
	public Achievement()
    {
        
    }

    public int IDMapping
    {
        get
        {
            return idMapping;
        }
        set
        {
            idMapping = value;
        }
    }

    public string DisplayName
    {
        get
        {
            return displayName;
        }
    }

    public AchievementName AchievementName
    {
        get
        {
            return achievementName;
        }
    }
}
