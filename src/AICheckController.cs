/*
 * Drives four AI runners, each through its own controller class (AIController1 to 4) paired with a
 * trigger-checking class (AICheck1 to 4) that shares its number. When an AICheckN trigger meets an
 * obstacle tagged Jump or JumpOrRool, it usually posts a MessageCenter message ending in N.
 * AIControllerN registered for that message in Start and answers with a jump or a roll. Each
 * controller moves its runner forward every frame while CanRun is set and stops on any trigger it
 * enters. The runner then either finishes at an OverLine or plays a death animation and respawns
 * 45 units back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// AI控制器1
/// </summary>
public class AIController1 : MonoBehaviour
{
    /// <summary>
    /// Fetched from the same GameObject in Start; every Play and SetBool call below goes through
    /// it.
    /// </summary>
    private Animator AIAnim;
    /// <summary>
    /// Forward speed in units per second, applied in Update along the local forward axis; being
    /// public, Unity serializes it so it can be set per instance in the Inspector.
    /// </summary>
    public int RunSpeed = 10;
    /// <summary>
    /// Used by AIjump as an absolute world Y target, not as a height added to the current Y.
    /// </summary>
    private int JumpHeight = 5;
    /// <summary>
    /// Cleared by any trigger contact in OnTriggerEnter and set again only by ReStart, so a runner
    /// that reached an OverLine stays stopped.
    /// </summary>
    private bool CanRun = true;
    /// <summary>
    /// Static, so one value is shared by every AIController1 instance: a lane change by any of them
    /// clears it for all, and the first instance whose own cooldown reaches zero restores it.
    /// </summary>
    public static bool CanTurn = true;
    /// <summary>
    /// Seconds left before CanTurn is restored; it counts down in Update only while CanTurn is
    /// false and is reset to 1 when it expires.
    /// </summary>
    private float cooldown = 1;
    /// <summary>
    /// Starts at 0, and AIturn1 keeps it within -1..1: from 0 it goes to either side, from 1 only
    /// left, from anything else only right.
    /// </summary>
    private int Lane = 0;

    ParamData param;
    /// <summary>
    /// Registers the three messages ending in 1, which AICheck1 and any other sender use to drive
    /// this runner.
    /// </summary>
    void Start()
    {
        AIAnim = GetComponent<Animator>();
        param = new ParamData(0);
       MessageCenter.AddMsgListener("AIturn1", AIturn1);
       MessageCenter.AddMsgListener("AIjumpOrturn1", AIjumpOrturn1);
       MessageCenter.AddMsgListener("AIrollOrturn1", AIrollOrturn1);
    }

    /// <summary>
    /// Rolls on each AIrollOrturn1 message posted by AICheck1.
    /// </summary>
    private void AIrollOrturn1(ParamData data)
    {
        if (CanTurn)
        {
            AIroll(); 
        }
        else
        {
            AIroll();
        }
    }

    /// <summary>
    /// Jumps on each AIjumpOrturn1 message posted by AICheck1.
    /// </summary>
    private void AIjumpOrturn1(ParamData data)
    {
        if (CanTurn)
        {
            AIjump();
        }
        else
        {
            AIjump();
        }
    }

    /// <summary>
    /// From lane 0 a coin flip picks the side, since Random.Range(1, 3) returns 1 or 2; from lane 1
    /// it goes back left, otherwise right. E.g. Lane 0 and a roll of 2 gives TurnLeft, Lane becomes
    /// -1, and the next call turns right back to 0.
    /// </summary>
    private void AIturn1(ParamData data)
    {
        // Cleared before the move to start the one-second cooldown in Update; this method turns
        // without checking the flag first.
        CanTurn = false;
        if (Lane == 0)
        {
            if (Random.Range(1, 3) == 1)
                TurnRight();
            else
                TurnLeft();
        }
        else if (Lane == 1)
            TurnLeft();
        else
            TurnRight();
    }

    /// <summary>
    /// Tweens local X down by 2 over 0.5 s but updates Lane at once, so Lane changes before the
    /// movement ends; the target is based on the current X, so a turn started mid-tween ends 2
    /// units from wherever the runner was then.
    /// </summary>
    private void TurnLeft()
    {
        transform.DOLocalMoveX(transform.localPosition.x - 2, 0.5f);
        Lane--;
    }
    private void TurnRight()
    {
        transform.DOLocalMoveX(transform.localPosition.x + 2, 0.5f);
        Lane++;
    }
    /// <summary>
    /// Tweens world Y to JumpHeight over 0.5 s; two Yoyo loops bring it back to the starting Y, so
    /// the whole jump takes 1 s.
    /// </summary>
    private void AIjump()
    {
        AIAnim.Play("Jump1");
        transform.DOMoveY(JumpHeight, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// Starts Slide by name, which shrinks the collider for 0.8 s while the roll animation plays.
    /// </summary>
    private void AIroll()
    {
        AIAnim.Play("Rool2");
        StartCoroutine("Slide");
    }
    /// <summary>
    /// Moves the capsule center to 0.5 and its height to 0, then after 0.8 s sets center 1 and
    /// height 2; these fixed values are restored regardless of what the collider had before.
    /// </summary>
    IEnumerator Slide()
    {
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.5f, 0f);
        GetComponent<CapsuleCollider>().height = 0f;
        yield return new WaitForSeconds(0.8f);
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        GetComponent<CapsuleCollider>().height = 2f;
        StopCoroutine("Slide");
        yield return 0;
    }
    /// <summary>
    /// An OverLine only sets the RunOver animator bool and returns with CanRun left false; any
    /// other trigger plays AIdie and schedules ReStart.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        CanRun = false;
        if (other.CompareTag("OverLine"))
        {
            AIAnim.SetBool("RunOver", true);
            return;
        }
        AIAnim.Play("AIdie");
        StartCoroutine("ReStart");
    }
    /// <summary>
    /// After 1.08 s resumes running and moves the runner 45 units back along world Z with Y reset
    /// to 0 and X kept, so a runner at z = 100 restarts at z = 55.
    /// </summary>
    IEnumerator ReStart()
    {
        yield return new WaitForSeconds(1.08f);
        CanRun = true;
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z - 45);

        StopCoroutine("ReStart");
        yield return 0;
    }
    /// <summary>
    /// Translate runs in local space scaled by deltaTime, e.g. 10 units per second at RunSpeed 10;
    /// the cooldown block restores CanTurn after about one second of frames.
    /// </summary>
    void Update()
    {
        if (CanRun)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * RunSpeed);
        }
        if (!CanTurn)
        {
            cooldown -= Time.deltaTime;
            if (cooldown <= 0)
            {
                CanTurn = true;
                cooldown = 1f;
            }
        }

    }
}
/// <summary>
/// AI2
/// </summary>
public class AIController2 : MonoBehaviour
{
    private Animator AIAnim;
    private int RunSpeed = 10;
    private int JumpHeight = 5;
    private bool CanRun = true;
    /// <summary>
    /// Separate static from AIController1's, shared only among AIController2 instances.
    /// </summary>
    public static bool CanTurn = true;
    private float cooldown = 1;
    private int Lane = 0;
    ParamData param;
    /// <summary>
    /// Registers the messages ending in 2 that AICheck2 posts; the steps that follow mirror
    /// AIController1.
    /// </summary>
    void Start()
    {
        AIAnim = GetComponent<Animator>();
        param = new ParamData(0);
        MessageCenter.AddMsgListener("AIturn2", AIturn2);
        MessageCenter.AddMsgListener("AIjumpOrturn2", AIjumpOrturn2);
        MessageCenter.AddMsgListener("AIrollOrturn2", AIrollOrturn2);
    }

    private void AIrollOrturn2(ParamData data)
    {
        if (CanTurn)
        {
            AIroll();
        }
        else
        {
            AIroll();
        }
    }

    private void AIjumpOrturn2(ParamData data)
    {
        if (CanTurn)
        {
            AIjump();
        }
        else
        {
            AIjump();
        }
    }

    /// <summary>
    /// Same lane choice as AIturn1, clearing AIController2's own CanTurn.
    /// </summary>
    private void AIturn2(ParamData data)
    {
        CanTurn = false;
        if (Lane == 0)
        {
            if (Random.Range(1, 3) == 1)
                TurnRight();
            else
                TurnLeft();
        }
        else if (Lane == 1)
            TurnLeft();
        else
            TurnRight();
    }

    private void TurnLeft()
    {
        transform.DOLocalMoveX(transform.localPosition.x - 2, 0.5f);
        Lane--;
    }

    private void TurnRight()
    {
        transform.DOLocalMoveX(transform.localPosition.x + 2, 0.5f);
        Lane++;
    }

    private void AIjump()
    {
        AIAnim.Play("Jump1");
        transform.DOMoveY(JumpHeight, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    private void AIroll()
    {
        AIAnim.Play("Rool2");
        StartCoroutine("Slide");
    }
    /// <summary>
    /// Same collider shrink and restore as AIController1.Slide, over 0.8 s.
    /// </summary>
    IEnumerator Slide()
    {
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.5f, 0f);
        GetComponent<CapsuleCollider>().height = 0f;
        yield return new WaitForSeconds(0.8f);
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        GetComponent<CapsuleCollider>().height = 2f;
        StopCoroutine("AIdie");
        yield return 0;
    }
    private void OnTriggerEnter(Collider other)
    {
        CanRun = false;
        if (other.CompareTag("OverLine"))
        {
            AIAnim.SetBool("RunOver", true);
            return;
        }
        AIAnim.Play("AIdie");
        StartCoroutine("ReStart");
    }
    /// <summary>
    /// Respawns 1.08 s after a crash, 45 units back on world Z with Y 0.
    /// </summary>
    IEnumerator ReStart()
    {
        yield return new WaitForSeconds(1.08f);
        CanRun = true;
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z - 45);

        StopCoroutine("ReStart");
        yield return 0;
    }
    void Update()
    {
        if (CanRun)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * RunSpeed);
        }
        if (!CanTurn)
        {
            cooldown -= Time.deltaTime;
            if (cooldown <= 0)
            {
                CanTurn = true;
                cooldown = 1f;
            }
        }

    }
}
/// <summary>
/// Third AI runner, driven by messages ending in 3 and following the same steps as AIController1,
/// with its own static CanTurn shared among AIController3 instances.
/// </summary>
public class AIController3 : MonoBehaviour
{
    private Animator AIAnim;
    private int RunSpeed = 10;
    private int JumpHeight = 5;
    private bool CanRun = true;
    public static bool CanTurn = true;
    private float cooldown = 1;
    private int Lane = 0;
    ParamData param;
    void Start()
    {
        AIAnim = GetComponent<Animator>();
        param = new ParamData(0);
        MessageCenter.AddMsgListener("AIturn3", AIturn3);
        MessageCenter.AddMsgListener("AIjumpOrturn3", AIjumpOrturn3);
        MessageCenter.AddMsgListener("AIrollOrturn3", AIrollOrturn3);
    }

    private void AIrollOrturn3(ParamData data)
    {
        if (CanTurn)
        {
            AIroll();
        }
        else
        {
            AIroll();
        }
    }

    private void AIjumpOrturn3(ParamData data)
    {
        if (CanTurn)
        {
            AIjump();
        }
        else
        {
            AIjump();
        }
    }

    /// <summary>
    /// Lane choice as in AIturn1: random side from lane 0, back left from 1, right otherwise.
    /// </summary>
    private void AIturn3(ParamData data)
    {
        CanTurn = false;
        if (Lane == 0)
        {
            if (Random.Range(1, 3) == 1)
                TurnRight();
            else
                TurnLeft();
        }
        else if (Lane == 1)
            TurnLeft();
        else
            TurnRight();
    }

    private void TurnLeft()
    {
        transform.DOLocalMoveX(transform.localPosition.x - 2, 0.5f);
        Lane--;
    }
    private void TurnRight()
    {
        transform.DOLocalMoveX(transform.localPosition.x + 2, 0.5f);
        Lane++;
    }
    private void AIjump()
    {
        AIAnim.Play("Jump1");
        transform.DOMoveY(JumpHeight, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    private void AIroll()
    {
        AIAnim.Play("Rool2");
        StartCoroutine("Slide");
    }
    IEnumerator Slide()
    {
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.5f, 0f);
        GetComponent<CapsuleCollider>().height = 0f;
        yield return new WaitForSeconds(0.8f);
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        GetComponent<CapsuleCollider>().height = 2f;
        StopCoroutine("Slide");
        yield return 0;
    }
    /// <summary>
    /// Any trigger stops this runner; OverLine ends the race for it, anything else triggers AIdie
    /// and ReStart.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        CanRun = false;
        if (other.CompareTag("OverLine"))
        {
            AIAnim.SetBool("RunOver", true);
            return;
        }
        AIAnim.Play("AIdie");
        StartCoroutine("ReStart");
    }
    IEnumerator ReStart()
    {
        yield return new WaitForSeconds(1.08f);
        CanRun = true;
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z - 45);

        StopCoroutine("ReStart");
        yield return 0;
    }
    void Update()
    {
        if (CanRun)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * RunSpeed);
        }
        if (!CanTurn)
        {
            cooldown -= Time.deltaTime;
            if (cooldown <= 0)
            {
                CanTurn = true;
                cooldown = 1f;
            }
        }

    }
}
/// <summary>
/// Fourth AI runner, driven by messages ending in 4 and following the same steps as AIController1,
/// with its own static CanTurn shared among AIController4 instances.
/// </summary>
public class AIController4 : MonoBehaviour
{
    private Animator AIAnim;
    private int RunSpeed = 10;
    private int JumpHeight = 5;
    private bool CanRun = true;
    public static bool CanTurn = true;
    private float cooldown = 1;
    private int Lane = 0;
    ParamData param;
    void Start()
    {
        AIAnim = GetComponent<Animator>();
        param = new ParamData(0);
        MessageCenter.AddMsgListener("AIturn4", AIturn4);
        MessageCenter.AddMsgListener("AIjumpOrturn4", AIjumpOrturn4);
        MessageCenter.AddMsgListener("AIrollOrturn4", AIrollOrturn4);
    }

    private void AIrollOrturn4(ParamData data)
    {
        if (CanTurn)
        {
            AIroll();
        }
        else
        {
            AIroll();
        }
    }

    private void AIjumpOrturn4(ParamData data)
    {
        if (CanTurn)
        {
            AIjump();
        }
        else
        {
            AIjump();
        }
    }

    /// <summary>
    /// Lane choice as in AIturn1, keeping Lane within -1..1 from a start of 0.
    /// </summary>
    private void AIturn4(ParamData data)
    {
        CanTurn = false;
        if (Lane == 0)
        {
            if (Random.Range(1, 3) == 1)
                TurnRight();
            else
                TurnLeft();
        }
        else if (Lane == 1)
            TurnLeft();
        else
            TurnRight();
    }

    private void TurnLeft()
    {
        transform.DOLocalMoveX(transform.localPosition.x - 2, 0.5f);
        Lane--;
    }
    private void TurnRight()
    {
        transform.DOLocalMoveX(transform.localPosition.x + 2, 0.5f);
        Lane++;
    }
    private void AIjump()
    {
        AIAnim.Play("Jump1");
        transform.DOMoveY(JumpHeight, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    private void AIroll()
    {
        AIAnim.Play("Rool2");
        StartCoroutine("Slide");
    }
    IEnumerator Slide()
    {
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.5f, 0f);
        GetComponent<CapsuleCollider>().height = 0f;
        yield return new WaitForSeconds(0.8f);
        GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        GetComponent<CapsuleCollider>().height = 2f;
        StopCoroutine("Slide");
        yield return 0;
    }
    private void OnTriggerEnter(Collider other)
    {
        CanRun = false;
        if (other.CompareTag("OverLine"))
        {
            AIAnim.SetBool("RunOver", true);
            return;
        }
        AIAnim.Play("AIdie");
        StartCoroutine("ReStart");
    }
    /// <summary>
    /// After 1.08 s resumes running 45 units back along world Z at Y 0.
    /// </summary>
    IEnumerator ReStart()
    {
        yield return new WaitForSeconds(1.08f);
        CanRun = true;
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z - 45);

        StopCoroutine("ReStart");
        yield return 0;
    }
    void Update()
    {
        if (CanRun)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * RunSpeed);
        }
        if (!CanTurn)
        {
            cooldown -= Time.deltaTime;
            if (cooldown <= 0)
            {
                CanTurn = true;
                cooldown = 1f;
            }
        }

    }
}



/// <summary>
/// Ai碰撞检测
/// </summary>
public class AICheck1  : MonoBehaviour
{
    /// <summary>
    /// Random.Range(1, 11) gives 1..10 and only 1 is rejected, so nine triggers in ten get a
    /// reaction. The roll happens once per trigger, before any tag is checked, and triggers with
    /// other tags post nothing.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
            if (Random.Range(1, 11) > 1)
            {
                if (other.CompareTag("Jump"))
                {
                    MessageCenter.SendMessage("AIjumpOrturn1");
                }
                if (other.CompareTag("JumpOrRool"))
                {
                    MessageCenter.SendMessage("AIrollOrturn1");
                }
            }
        
    }
}
/// <summary>
/// Same check as AICheck1, posting the messages ending in 2 that AIController2 listens for.
/// </summary>
public class AICheck2 : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (Random.Range(1, 11) > 1)
        {
            if (other.CompareTag("Jump"))
            {
                MessageCenter.SendMessage("AIjumpOrturn2");
            }
            if (other.CompareTag("JumpOrRool"))
            {
                MessageCenter.SendMessage("AIrollOrturn2");
            }
        }
    }
}
/// <summary>
/// Same check as AICheck1, posting the messages ending in 3 that AIController3 listens for.
/// </summary>
public class AICheck3 : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (Random.Range(1, 11) > 1)
        {
            if (other.CompareTag("Jump"))
            {
                MessageCenter.SendMessage("AIjumpOrturn3");
            }
            if (other.CompareTag("JumpOrRool"))
            {
                MessageCenter.SendMessage("AIrollOrturn3");
            }
        }
    
    }
}
/// <summary>
/// Same check as AICheck1, posting the messages ending in 4 that AIController4 listens for.
/// </summary>
public class AICheck4 : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (Random.Range(1, 11)>1)
        {
            if (other.CompareTag("Jump"))
        {
            MessageCenter.SendMessage("AIjumpOrturn4");
        }
            if (other.CompareTag("JumpOrRool"))
            {
                MessageCenter.SendMessage("AIrollOrturn4");
            }
        }
       
    }
}
