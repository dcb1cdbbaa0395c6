/*
 * Attaches to a GameObject, but does nothing, since both Unity callbacks are empty.
 */
using UnityEngine;

public class ShowStats : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
