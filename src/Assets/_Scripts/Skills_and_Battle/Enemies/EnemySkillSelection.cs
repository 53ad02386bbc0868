using UnityEngine;

/// <summary>
/// One skill's inclusive draw range, rebuilt each turn by Enemy.Move.
/// </summary>
public class EnemySkillSelection : System.IComparable<EnemySkillSelection>
{
    public SkillPrefab skillScript; //enemy skill script
    public int lowestNumberSelection; //lowest number generated to select said skill
    public int highestNumberSelection; //highest number generated to select said skill
    public EnemySkillSelection(SkillPrefab newSkillScript, int newLowestNumberSelection, int newHighestNumberSelection)
    {
        skillScript = newSkillScript;
        lowestNumberSelection = newLowestNumberSelection;
        highestNumberSelection = newHighestNumberSelection;
    }

    public int CompareTo(EnemySkillSelection other) //needed to be able to sort ascending
    {
        if(other == null)
        {
            return 1;
        }

        // Sorts by lowest number, matching the order the ranges were built in.
        return this.lowestNumberSelection - other.lowestNumberSelection;
    }
}
