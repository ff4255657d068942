/*
 * Moves a thrown kunai along its local right axis at 5 units per second and removes it once it
 * leaves every camera's view. On touching either spike monster or a slime, it plays the impact
 * clip and destroys both objects.
 */
using UnityEngine;

public class KunaiController : MonoBehaviour
{
    private float speed = 5f;
    public AudioClip impactMusic;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "spike monster A" || col.gameObject.tag == "spike monster B" || col.gameObject.tag == "Slime")
        {
            AudioSource.PlayClipAtPoint(impactMusic,
                Camera.main.transform.position, 1f);

            Destroy(gameObject);
            Destroy(col.gameObject);
        }
    }
}
