/*
 * Shows explosionRadius as a white wire sphere when selected in the editor; LangXieShan reads it
 * as a spawn radius.
 */
using UnityEngine;

public class OnDrawGizmos : MonoBehaviour
{
    public float explosionRadius = 5.0f;
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
