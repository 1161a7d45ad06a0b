/*
 * Moves an enemy straight at its target each frame and turns it to face the target. On touching
 * the target it deals attackDMG to the target's OwnerHealth and destroys itself.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    [SerializeField] private float speed = 2f;
    [SerializeField] private float attackDMG = 5f;
    
    public Transform enemyTarget;

    private void Update()
    {
        if(enemyTarget == null)  return;
        
        Vector3 dir = (enemyTarget.position - transform.position).normalized;
        transform.position += dir * speed * Time.deltaTime;

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Atan2 measures from the +x axis; subtracting 90 points the object's up axis at the
        // target.
        transform.rotation = Quaternion.Euler(0, 0, angle - 90);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform == enemyTarget)
        {
            print("IM TOTALLY DEAD NOW");
            other.gameObject.GetComponent<OwnerHealth>().TakeDMG(attackDMG);
            Destroy(gameObject);
        }
    }
}
