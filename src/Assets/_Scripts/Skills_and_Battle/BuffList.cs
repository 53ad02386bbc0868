using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One buff on a player: its skill, turns left, icon and counter text.
/// </summary>
public class BuffList : System.IComparable<BuffList>
{
    public SkillPrefab buffScript; //script of buff/debuff
    public int buffDuration; //buff duration (in terms of turns)
    public GameObject buffIcon; //buff instantiated prefab
    public Text buffText; //buff duration text

    //creates a new buff object
    public BuffList(SkillPrefab newBuff, int newBuffDuration, GameObject newBuffIcon, Text newBuffText)
    {
        buffScript = newBuff;
        buffDuration = newBuffDuration;
        buffIcon = newBuffIcon;
        buffText = newBuffText;
    }

    public int CompareTo(BuffList other) //needed to be able to sort ascending
    {
        if(other == null)
        {
            return 1;
        }

        // A shorter remaining duration sorts first. A null other counts as smaller, so nulls sort
        // first.
        return this.buffDuration - other.buffDuration;
    }

}
