/*
 * Lazily instantiates a GameAssets prefab from Resources on first access and returns it as a
 * shared instance.
 */
using UnityEngine;

public class GameAssets : MonoBehaviour
{
    private static GameAssets _i;

    public static GameAssets i
    {
        get
        {
            if(_i == null) _i = (Instantiate(Resources.Load("[GameAssets]")) as GameObject).GetComponent<GameAssets>();
            return _i;
        }
    }
    
    public Transform pfDamagePopup;
}
