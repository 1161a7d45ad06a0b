using TMPro;
using UnityEngine;

/// <summary>
/// Shows a damage amount where it was dealt, then removes itself.
/// </summary>
public class DamagePopup : MonoBehaviour
{
    [SerializeField] private TMP_Text _text;
    [SerializeField] private float lifeTime = 1f;

    public static DamagePopup Create(Vector3 position, float damage)
    {
        Transform popupTransform = Instantiate(GameAssets.i.pfDamagePopup, position, Quaternion.identity);
        DamagePopup popup = popupTransform.GetComponent<DamagePopup>();
        popup.Setup(damage);
        return popup;
    }

    private void Setup(float damage)
    {
        _text.text = damage.ToString();
        Destroy(gameObject, lifeTime);
    }
}
