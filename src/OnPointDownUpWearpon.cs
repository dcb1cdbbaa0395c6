using UnityEngine;

public class OnPointDownUpWearpon : MonoBehaviour
{
    private void OnMouseDown()
    {
        transform.localScale += new Vector3(size, size, transform.localScale.z);
    }
    private void OnMouseUp()
    {
        transform.localScale -= new Vector3(size, size, transform.localScale.z);
    }

    private float size = 0.05f;
}
