/*
 * Forwards a death call to the EnemyHealth on the linked main object.
 */
using UnityEngine;

public class EnemyDeath : MonoBehaviour
{
    [SerializeField] private GameObject mainObj;
    
    private void Death()
    {
        mainObj.GetComponent<EnemyHealth>().Death();
    }

}
