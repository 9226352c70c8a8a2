/*
 * Hits Enemy.target's Player when the enemy is close enough and has waited out its delay.
 * PlayerDamage destroys the enemy once its health reaches zero or below.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    //Who enemies chase and hurt
    public static GameObject target;

    public float health = 3;
    [SerializeField]
    private int damage = 1;
    [SerializeField]
    private float reach = 2;
    [SerializeField]
    private float delay = 1;
    private float timeSinceLastAttack;

    void Update()
    {
        if (Overlord.paused) return;
        timeSinceLastAttack += Time.deltaTime;
        // The timer resets only on a hit, so an enemy that has waited over 1 second strikes at
        // once on coming within 2 units.
        if (timeSinceLastAttack > delay && Vector3.Distance(transform.position, target.transform.position) <= reach)
        {
            timeSinceLastAttack = 0;
            target.GetComponent<Player>().Damage(damage);
        }
    }

    public void PlayerDamage(float amount)
    {
        health -= amount;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
