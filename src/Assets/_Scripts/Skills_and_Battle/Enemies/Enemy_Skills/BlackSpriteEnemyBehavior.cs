/*
 * Ends this enemy's turns by listening to the Enemy component on the same object. After the enemy
 * deals damage, it waits for the target Player's AttackFinished. After the enemy is hit, it
 * applies the attacker's self-damage when the current skill has it and waits the same way. Each
 * path then calls EndTurn. Enemy raises OnDamageTaken only after its own damage coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackSpriteEnemyBehavior : MonoBehaviour
{
    public Enemy enemyScript;
    public BattleManager battleManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        enemyScript = this.GetComponent<Enemy>();
        enemyScript.OnDamageTaken.AddListener(StartGetHit);
        enemyScript.OnDamageDealt.AddListener(StartPostDealDamage);
        battleManagerScript= GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartPostDealDamage(Player playerScript)
    {
        StartCoroutine(PostDealDamage(playerScript));
    }
    IEnumerator PostDealDamage(Player playerScript)
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitUntil(() => playerScript.AttackFinished);
        Debug.Log("Finished Attack");
        battleManagerScript.EndTurn();
    }

    public void StartGetHit()
    {
        StartCoroutine(GetHit());
    }
    IEnumerator GetHit()
    {
        Debug.Log("Hit");
        if(battleManagerScript.currentSkill.hasSelfDamage)
        {
            battleManagerScript.currentTurnPlayerScript.selfDamage(battleManagerScript.currentSkill);
            yield return new WaitForSeconds(0.5f);
            // EndTurn waits until the attacking player's AttackFinished turns true after the
            // self-damage.
            yield return new WaitUntil(() => battleManagerScript.currentTurnPlayerScript.AttackFinished);
            Debug.Log("Finished");
        }  
        // Both paths reach this line, so a skill without self-damage ends the turn immediately.
        battleManagerScript.EndTurn();
    }
}
