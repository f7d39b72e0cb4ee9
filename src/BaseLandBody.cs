/*
 * Gives ground-walking bodies a freeze on rotation until they first touch terrain. That first
 * terrain contact unfreezes them and runs both base and derived initialisation once. It also adds
 * walk start and stop handling that halts momentum and any legacy or sprite animation.
 */
using UnityEngine;

public abstract class BaseLandBody : BaseBody {
    protected bool isGrounded = false;

    protected void Awake() {
        base.Awake();
        GetComponent<Rigidbody2D>().freezeRotation = true;
    }

    public override void StartWalk()
    {
        __ifWalking = true;
        isStopByCamp = false;
        HideHealthBar(true);
    }

    public override void StopWalk()
    {
        // Returns early unless the body is walking, so repeated or delayed calls do nothing.
        if (__ifWalking!=true) return;
        StopMomentum();
        __ifWalking = false;
        if (GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().Play("Stand");
            GetComponent<Animation>().Stop();
        }
        if(GetComponent<LegacyAnimateSpriteRenderer>()!=null)
        {
            GetComponent<LegacyAnimateSpriteRenderer>().Stop();
        }
    }

    public override void StopWalk(float time)
    {
        Invoke("StopWalk", time);
    }

    protected void OnCollisionEnter2D(Collision2D collision) {
        // isGrounded becomes true at once, so the InitGame calls run only on the first terrain
        // contact.
        if (!isGrounded && collision.gameObject.layer == BaseData.LAYER_VALUE_TERRAIN) {
            isGrounded = true;
            GetComponent<Rigidbody2D>().freezeRotation = false;
            
            // Runs the base class setup first and then this object's own override, so both levels
            // get initialised.
            base.InitGame();
            InitGame();
        }

        base.OnCollisionEnter2D(collision);
    }
}
