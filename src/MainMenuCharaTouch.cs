/*
 * Cycles a character through wait, walk, run, jump and win animations, one step per button press.
 * OnButton advances the stored motion, calls MotionCancel to reset the animator parameters and
 * stop any running jump, then sets the parameters for the new motion. Jump runs as a coroutine
 * that lowers a jump speed over time before triggering the landing.
 */
using UnityEngine;
using System.Collections;

public class MainMenuCharaTouch : MonoBehaviour {

    private enum Motion
    {
        Wait,
        Walk,
        Run,
        Jump,
        Win,
    }

    public Animator anim;
    private Motion motion;

    /// <summary>
    /// Handle to the running Jump coroutine, kept so MotionCancel can stop it when the motion
    /// changes.
    /// </summary>
    Coroutine JumpCor;

    public void OnButton()
    {
        // The enum member count sets the cycle length, so adding a Motion value extends the cycle.
        int max = System.Enum.GetNames(typeof(Motion)).Length;
        // Wraps around after the last member: Win (4) + 1 = 5, 5 % 5 = 0, back to Wait; motion
        // starts at Wait, so the first press selects Walk.
        int _m = ((int)motion + 1) % max;
        motion = (Motion)System.Enum.ToObject(typeof(Motion), _m);

        // Resets before setting new parameters, so values left by the previous motion do not carry
        // over.
        MotionCancel();
        switch (motion)
        {
            case Motion.Wait:
                anim.SetTrigger("IdleTrigger");
                break;

            case Motion.Walk:
                anim.SetTrigger("MoveTrigger");
                anim.SetFloat("MoveBlend", 0.0f);
                anim.SetFloat("MoveSpeed", 4.0f);
                break;

            case Motion.Run:
                anim.SetTrigger("MoveTrigger");
                anim.SetFloat("MoveBlend", 1.0f);
                anim.SetFloat("MoveSpeed", 8.0f);
                break;

            case Motion.Jump:
                JumpCor = StartCoroutine(Jump());
                break;

            case Motion.Win:
                anim.SetTrigger("WinTrigger");
                break;
        }
    }


    /// <summary>
    /// Sets every listed bool to false, sets the move and jump values to 0 and walk speed, and
    /// stops the jump coroutine if one was started.
    /// </summary>
    void MotionCancel()
    {
        anim.SetBool("IdleTrigger", false);
        anim.SetBool("MoveTrigger", false);
        anim.SetFloat("MoveBlend", 0.0f);
        anim.SetFloat("MoveSpeed", 4.0f);

        anim.SetBool("FloatJumpTrigger", false);

        anim.SetBool("FallJumpTrigger", false);
        anim.SetBool("JumpTrigger", false);
        anim.SetFloat("JumpSpeed", 0.0f);

        anim.SetBool("LandingTrigger", false);

        anim.SetBool("DamageTrigger", false);

        anim.SetBool("DownTrigger", false);
        anim.SetBool("WakeupTrigger", false);

        anim.SetBool("WinTrigger", false);

        anim.SetBool("isSwim", false);

        if(JumpCor != null)
            StopCoroutine(JumpCor);
    }



    /// <summary>
    /// Lowers JumpSpeed from 1 toward -1 at 0.5 per second, about four seconds, before triggering
    /// the landing.
    /// </summary>
    IEnumerator Jump()
    {
        anim.SetTrigger("JumpTrigger");
        float jumpSpeed = 1.0f;
        float breakSpeed = 0.5f;
        // The value is sent before it is lowered, so the animator first sees 1.0.
        while (jumpSpeed > -1.0f)
        {
            anim.SetFloat("JumpSpeed", jumpSpeed);
            jumpSpeed -= breakSpeed * Time.deltaTime;
            yield return 0;
        }

        anim.SetTrigger("LandingTrigger");
    }

}
