/*
 * Switches every collider on its game object on or off and reports a capsule's size; Init must run
 * first, since GetSize reads the capsule that Init stores.
 */
using UnityEngine;

public class IACarCollider : MonoBehaviour
{
    [SerializeField]
    private Collider Collider;
    private CapsuleCollider _collider;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        _collider = (CapsuleCollider)Collider;
        foreach (Collider thisCollider in gameObject.GetComponents<Collider>())
        {
            thisCollider.enabled = true;
        }
    }

    public Vector3 GetSize()
    {
        // Diameter goes on X and Y, height on Z, so a radius of 0.5 and a height of 4 give (1, 1,
        // 4).
        return new Vector3(_collider.radius * 2, _collider.radius * 2, _collider.height);
    }

    public void DisableColliders()
    {
        foreach (Collider thisCollider in gameObject.GetComponents<Collider>())
        {
            thisCollider.enabled = false;
        }
    }
}
