/*
 * Holds the character's life and turns input into movement. Update sets a jump request on Space
 * and calls Die once life drops below 1. FixedUpdate hands horizontalMove times runSpeed, plus the
 * jump request, to CharacterController2D. Hit removes one life, and Die disables control and
 * destroys the object a second later, which GameMenu treats as game over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public int life;
    public bool die;
    public bool hasControl;
    public float horizontalMove;
    public float mobileMove;
    public bool jump;
    public float runSpeed;
    public CharacterController2D characterController;
    public Animator animator;

    void Start()
    {
        die = false;
        characterController = gameObject.GetComponent<CharacterController2D>();
        animator = gameObject.GetComponent<Animator>();
    }

    void Update()
    {
        if (hasControl)
        {
            if (Input.GetKey(KeyCode.Space) && !die) //get键 和  get键 up    用 get才能连续  地面监听
            {
                jump = true;
                animator.SetBool("jump", true);
            }

            // Die clears hasControl, so this branch calls Die only once.
            if (!die && life < 1)
            {
                Die();
            }
        }
    }

    void FixedUpdate()
    {
        if (hasControl)
        {
            mobileMove = horizontalMove * runSpeed;
            animator.SetFloat("speed", Mathf.Abs(horizontalMove));

            // For example, horizontalMove -1 and runSpeed 40 give -40, which a 0.02 s step scales
            // to -0.8. Clearing jump after the call makes each request last one physics step.
            characterController.Move(mobileMove * Time.fixedDeltaTime, false, jump);
            jump = false;
        }
    }

    public void OnLanding()
    {
        animator.SetBool("jump", false);
    }

    public void Die()
    {
        hasControl = false;
        animator.SetBool("die", true);

        Destroy(gameObject, 1f);
    }

    public void Hit()
    {
        animator.SetBool("hit", true); //播放 受伤动作
        life--;

        if (life == 1)//   受伤后弹出
        {
            // Opens GameMenu's life panel when one life is left; this requires the object named
            // "Canvas" to carry a GameMenu.
            GameObject.Find("Canvas").GetComponent<GameMenu>().shownoleft();
        }
        Invoke("HitStopped", 0.5f);
    }

    public void HitStopped()
    {
        animator.SetBool("hit", false);
    }
}
