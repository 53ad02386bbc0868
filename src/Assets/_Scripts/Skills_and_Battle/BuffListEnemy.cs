using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One buff on an enemy, identified by name rather than by skill script.
/// </summary>
public class BuffListEnemy : System.IComparable<BuffListEnemy>
{
    /// <summary>
    /// Matched literally on removal; "Defend" also clears Enemy.Defending.
    /// </summary>
    public string buffName; //name of buff
    public int buffDuration; //buff duration (in terms of turns)
    public GameObject buffIcon; //buff instantiated prefab
    public Text buffText; //buff duration text

    //creates a new buff object
    public BuffListEnemy(string newBuffName, int newBuffDuration, GameObject newBuffIcon, Text newBuffText)
    {
        buffName = newBuffName;
        buffDuration = newBuffDuration;
        buffIcon = newBuffIcon;
        buffText = newBuffText;
    }

    public int CompareTo(BuffListEnemy other) //needed to be able to sort ascending
    {
        if(other == null)
        {
            return 1;
        }

        // A shorter remaining duration sorts first, and nulls sort first.
        return this.buffDuration - other.buffDuration;
    }

}
