/*
 * Enlarges the object by 0.05 in x and y while the mouse is held on it, and undoes that on
 * release.
 */
using UnityEngine;

public class OnPointDownUpWearpon : MonoBehaviour
{
    private void OnMouseDown()
    {
        transform.localScale += new Vector3(size, size, 0);
    }
    private void OnMouseUp()
    {
        transform.localScale -= new Vector3(size, size, 0);
    }

    private float size = 0.05f;
}
