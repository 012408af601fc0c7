/*
 * Moves the player for Player.FixedUpdate: Move sets the Rigidbody2D's horizontal velocity, turns the
 * character (its x scale) the way it runs and jumps when it is on the ground. It is on the ground once
 * it lands on something at or below it, and landing tells Player.OnLanding.
 */
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public float jumpForce = 400f;
    public bool grounded;
    private Rigidbody2D body;

    void Awake()
    {
        body = gameObject.GetComponent<Rigidbody2D>();
    }

    // move is the distance for one fixed step; no caller crouches.
    public void Move(float move, bool crouch, bool jump)
    {
        body.velocity = new Vector2(move / Time.fixedDeltaTime, body.velocity.y);

        if ((move > 0 && transform.localScale.x < 0) || (move < 0 && transform.localScale.x > 0))
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        if (jump && grounded)
        {
            grounded = false;
            body.AddForce(new Vector2(0f, jumpForce));
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.transform.position.y <= transform.position.y)
        {
            grounded = true;
            gameObject.GetComponent<Player>().OnLanding();
        }
    }
}
