using UnityEngine;

/// <summary>
/// Launched once. A Player it touches loses damage health; it is destroyed on its first trigger
/// contact of any tag or after Lifetime seconds.
/// </summary>
public class USPRS_MoverBullet : MonoBehaviour
{
    public int Lifetime;
    public GameObject collisionEffect;
    public float Speed = 80f;

    public float damage = 10f;

    private void Start()
    {
        Destroy(gameObject, Lifetime);
        GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Player"))
        {
            USPRS_GameManager.instance.ReducePlayerHealth(damage);
        }



        Destroy(gameObject);
    }



}
