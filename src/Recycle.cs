using UnityEngine;

public class Recycle : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Recycle")
        {
            // The whole root hierarchy is removed, not just the object that carries the collider.
            Destroy(other.transform.root.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
