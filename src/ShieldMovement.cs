using UnityEngine;

/// <summary>
/// One shield place round the owner: off until TurnOn, then orbiting until an enemy touches it.
/// </summary>
public class ShieldMovement : MonoBehaviour
{
    [SerializeField] private OwnerHealth _owner;
    [SerializeField] private HeroStats _stats;
    [SerializeField] private float radius = 1.5f;
    [SerializeField] private float degreesPerSpeed = 90f;

    private float setupAngle;
    private float currentAngle;

    public void Setup(float angle)
    {
        setupAngle = angle;
        currentAngle = angle;
        PlaceAtAngle();
        gameObject.SetActive(false);
    }

    public void TurnOn()
    {
        PlaceAtAngle();
        gameObject.SetActive(true);
    }

    private void Update()
    {
        currentAngle += _stats.currentShieldSpeed * degreesPerSpeed * Time.deltaTime;
        PlaceAtAngle();
    }

    private void PlaceAtAngle()
    {
        float angleRad = Mathf.Deg2Rad * currentAngle;
        transform.position = _owner.transform.position + new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad), 0) * radius;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Enemy")) return;

        // The shield kills the enemy it meets and is spent.
        EnemyHealth enemy = other.GetComponent<EnemyHealth>();
        enemy.TakeDMG(enemy.GetHP(), 0);
        gameObject.SetActive(false);
        _owner.DisactivateShield(setupAngle);
    }
}
