/*
 * Handles the player's jumps, kunai throws and contacts, keeping health and kunai counts and
 * writing both into the GameController's texts whenever they change. Awake finds the controller by
 * tag for its sounds and texts. A "PlayerDie" state message stops every generator and calls the
 * controller's Dead.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public int Healths;
    public int Kunais;
    public GameObject kunai;
    private float jumpVelocity = 6f;

    private GameController game;
    private Rigidbody2D rb2d;
    private AudioSource audioSource;
    private int jumps;
    private bool dead;

    // Not in Start: GameController.Start can call Play (a restart) before this Start runs.
    void Awake()
    {
        game = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        rb2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }

    public void SetSound()
    {
        // An even CounterEffects leaves the player's sounds on; an odd one mutes them.
        audioSource.mute = !Util.CheckPar(game.CounterEffects);
    }

    public void SetMoreLifes()
    {
        // The bonus applies only when the saved "lifes" value is negative; an unsaved key reads as
        // 0 and gives none. Example: with a bonus, Healths 3 becomes 6.
        if (Util.GetInfo("lifes") < 0)
            Healths += 3;
        ShowCounts();
    }

    public void SetMoreKunais()
    {
        if (Util.GetInfo("kunais") < 0)
            Kunais += 6;
        ShowCounts();
    }

    public void Jump()
    {
        // Allows up to two jumps between contacts; any collision resets the count.
        if (jumps >= 2)
            return;
        jumps++;
        rb2d.velocity = Vector2.up * jumpVelocity;
        audioSource.PlayOneShot(game.jumpAudio);
    }

    public void Attack()
    {
        if (Kunais <= 0)
            return;
        Kunais--;
        ShowCounts();
        audioSource.PlayOneShot(game.attackAudio);
        Instantiate(kunai, transform.position, Quaternion.identity);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        jumps = 0;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Pickups add one, enemies take one health; any other tag returns before Destroy and
        // leaves the object in place.
        switch (col.gameObject.tag)
        {
            case "Health":
                Healths++;
                audioSource.PlayOneShot(game.itemHealthAudio);
                break;
            case "Kunai":
                Kunais++;
                audioSource.PlayOneShot(game.itemKunaiAudio);
                break;
            case "spike":
            case "spike monster A":
            case "spike monster B":
            case "Slime":
            case "Sword":
            case "DoubleSword":
                Healths--;
                audioSource.PlayOneShot(game.otherEnemy);
                break;
            default:
                return;
        }
        Destroy(col.gameObject);
        ShowCounts();
    }

    void UpdateState(string state)
    {
        // Only the first PlayerDie message acts; later ones and other states are ignored.
        if (state != "PlayerDie" || dead)
            return;
        dead = true;
        audioSource.PlayOneShot(game.dieAudio);
        foreach (GameObject generator in game.enemiesPlatformGeneratorController)
            generator.SendMessage("CancelGenerator", true);
        game.Dead();
    }

    private void ShowCounts()
    {
        game.health.text = "" + Healths;
        game.kunais.text = "" + Kunais;
    }
}
