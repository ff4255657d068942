/*
 * Launches an obstacle or item leftward once, at Start. Its Rigidbody2D velocity is 3.75 units per
 * second to the left times a random factor chosen by tag; for example, a spike gets 3.25 to 5.25,
 * about 12.2 to 19.7 units per second.
 */
using UnityEngine;

public class ObjectsController : MonoBehaviour
{
    public bool spriteChange = false;
    public bool isItem = false;

    private Rigidbody2D rb2d;
    public float velocity = 3.75f;

    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        Velocity();
    }

    private void Velocity()
    {
        SpriteRenderer sp = GetComponent<SpriteRenderer>();

        // spriteChange turns the object upside down with a 180 degree rotation and flips it on X;
        // items are also flipped on Y.
        if (spriteChange)
        {
            transform.Rotate(0, 0, 180);
            sp.flipX = true;
        }
        if (isItem && spriteChange)
            sp.flipY = true;
        
        rb2d.velocity = Vector2.left * velocity;

        switch (this.gameObject.tag)
        {
            case "spike":
                rb2d.velocity *= Random.Range(3.25f, 5.25f);
                break;
            case "spike monster A":
                rb2d.velocity *= Random.Range(2f, 3f);
                break;
            case "spike monster B":
                rb2d.velocity *= Random.Range(2f, 3f);
                break;
            default:
                rb2d.velocity *= Random.Range(1f, 1.15f);
                break;
        }
    }
}
