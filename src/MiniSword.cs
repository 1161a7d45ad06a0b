using UnityEngine;

/// <summary>
/// Flies along its angle, damages the enemies it touches and disappears after its lifetime.
/// </summary>
public class MiniSword : MonoBehaviour
{
    private Vector3 direction;
    private float speed;
    private HeroStats _stats;

    public void Init(float angle, float speed, float lifeTime, HeroStats stats)
    {
        float angleRad = Mathf.Deg2Rad * angle;
        direction = new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad), 0);
        this.speed = speed;
        _stats = stats;
        Destroy(gameObject, lifeTime);
    }

    private void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Direction 0 is a plain death, so a mini sword kill sends out no more mini swords.
        if (other.CompareTag("Enemy"))
        {
            other.GetComponent<EnemyHealth>().TakeDMG(_stats.currentDamage, 0);
        }
    }
}
