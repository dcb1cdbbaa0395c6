/*
 * Destroys its own GameObject one second after Start runs.
 */
using UnityEngine;

public class TreasureAnimation : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 1);
    }
}
