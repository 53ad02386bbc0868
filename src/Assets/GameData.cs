using UnityEngine;

public class GameData : MonoBehaviour 
{
    public int Level;
    public int LevelCap;
    public float ExperiencePoints;
    public float previousLevelThreshold;
    public float currentLevelThreshold;
    public Vector3 ScenePosition;
    public string SceneToLoad;

    void Awake() 
    {
        if(GameObject.FindGameObjectsWithTag("GameData").Length > 1) //Checks if game data carries over scene changes
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Level counts the thresholds reached. Each threshold is the previous one times 2.5, floored:
    /// 200, 500, 1250. So 600 XP gives level 2 with thresholds 500 and 1250, and under 200 XP gives
    /// level 0.
    /// </summary>
    public void ValidateLevel()
    {
        int level = 0;
        float required = 200;
        float previous = 0;

        while(ExperiencePoints >= required) //loop to identify required experience points for next level and previous level
        {
            level += 1;
            previous = required;
            required = Mathf.Floor(required*2.5f);
        }

        Level = level;
        currentLevelThreshold = required;
        previousLevelThreshold = previous;
    }
}
