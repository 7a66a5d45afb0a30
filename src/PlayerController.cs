/*
 * Moves the player forward in LateUpdate and turns single-finger swipes into lane changes, jumps
 * and slides. On touch release Update compares horizontal and vertical screen distance and calls
 * DoMove or DoJumpOrRoll; it also counts down the jump and roll cooldowns. Coroutines restore the
 * collider, the turn animation and the speed after each action. Triggers slow the player, end the
 * race at an OverLine with a camera move, or kill it and respawn it 45 units back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玩家控制器
/// </summary>
public class PlayerController : MonoBehaviour
{
    private Animator playerAnim;
    private CapsuleCollider playercollider;

    /// <summary>
    /// Full speed; rolls and AI or check contacts lower it, and SpeedUp climbs back to 14 one unit
    /// every 0.5 s.
    /// </summary>
    private int RunSpeed = 14;
    private int JumpHeight = 5;
    private Vector2 startPos = Vector2.zero;
    private Vector2 endPos = Vector2.zero;
    private float DisX = 0;
    private float DisY = 0;
    /// <summary>
    /// Minimum swipe lengths in screen pixels: MinX for a lane change, MinY for a jump or roll.
    /// </summary>
    private readonly float MinX = 100;
    private readonly float MinY = 150;
    /// <summary>
    /// World X of the target lane, moved in steps of 5; tweens aim at this value rather than the
    /// current X, so a swipe during a tween still ends on a multiple of 5.
    /// </summary>
    private int PlayerX = 0;
    private bool CanRun = true;
    private bool cameraMove = false;
    private bool CanJump = true;
    private bool CanRoll = true;
    private float jumpcooldown = 1;
    private float rollcooldown = 0.8f;
    /// <summary>
    /// Animator state names for jump and roll, filled from RaceInitAndSave by InitAnim in Start.
    /// </summary>
    private string jump = "";
    private string roll = "";
    /// <summary>
    /// False for 1.1 s after a jump or roll, so lane changes in that time move the player without
    /// restarting a turn animation.
    /// </summary>
    private bool canplayturn = true;
    /// <summary>
    /// True while SpeedUp runs; a roll checks it before starting another one.
    /// </summary>
    private bool IsSpeedUp = false;

    // Start is called before the first frame update
    void Start()
    {
        playercollider = GetComponent<CapsuleCollider>();
        playerAnim = GetComponent<Animator>();
        InitAnim();
    }

    // Update is called once per frame
    void Update()
    {
        if (CanRun)
        {

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)//按下
                {
                    startPos = Input.GetTouch(0).position;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)//离开
                {
                    endPos = Input.GetTouch(0).position;
                    DisX = endPos.x - startPos.x;
                    DisY = endPos.y - startPos.y;
                    // The longer axis decides the gesture, with ties going to a lane change; e.g.
                    // a swipe of (+120, +90) pixels is horizontal, passes MinX and moves one lane
                    // right.
                    if (Mathf.Abs(DisX) >= Mathf.Abs(DisY))
                    {
                        DoMove(DisX);
                    }
                    else
                    {
                        DoJumpOrRoll();
                    }
                }
            }
            else
            {
                // With no single touch, clears the left and right running bools.
                if (playerAnim.GetBool("RunningL"))
                    playerAnim.SetBool("RunningL", false);
                if (playerAnim.GetBool("RunningR"))
                    playerAnim.SetBool("RunningR", false);
            }
        }

        // Each cooldown ticks only while its action is blocked and resets to 1 s or 0.8 s when it
        // expires.
        if (!CanJump)
        {
            jumpcooldown -= Time.deltaTime;
            if (jumpcooldown <= 0)
            {
                CanJump = true;
                jumpcooldown = 1f;
            }
        }
        if (!CanRoll)
        {
            rollcooldown -= Time.deltaTime;
            if (rollcooldown <= 0)
            {
                CanRoll = true;
                rollcooldown = 0.8f;
            }
        }
    }
    /// <summary>
    /// Moving here, after Update has handled input, means the camera's LookAt aims at the player's
    /// position for this frame.
    /// </summary>
    private void LateUpdate()
    {
        if (CanRun)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * RunSpeed);//玩家控制器时移到此处
        }
        if (cameraMove)
        {
            Camera.main.transform.LookAt(transform);
        }
    }
    /// <summary>
    /// 左右移动
    /// </summary>
    /// <param name="distance"></param>
    private void DoMove(float distance)
    {
        if (Mathf.Abs(distance) >= MinX)
        {
            if (distance > 0)
            {
                PlayerX += 5;
                transform.DOMoveX(PlayerX, 0.4f);
                if (canplayturn)
                {
                    playerAnim.Play("Turn_R3");//向右动画
                }
            }
            else
            {
                PlayerX -= 5;
                transform.DOMoveX(PlayerX, 0.4f);
                if (canplayturn)
                {
                    playerAnim.Play("Turn_L3");//向左动画
                }
            }
        }
    }

    /// <summary>
    /// 上下移动
    /// </summary>
    private void DoJumpOrRoll()
    {
        // Reads the DisY field set in Update, so it only applies right after a touch ends.
        if (Mathf.Abs(DisY) >= MinY)
        {
            if (DisY > 0)
            {
                if (CanJump)
                {
                    playerAnim.Play(jump);   //跳跃动画
                    transform.DOMoveY(JumpHeight, 0.5f).SetLoops(2, LoopType.Yoyo).SetId("jump");//标记为跳跃位移
                    CanJump = false;
                    // A jump keeps rolling allowed so a roll can cut the jump short; rollcooldown
                    // becomes 1, so the next roll blocks rolling for 1 s instead of 0.8 s.
                    CanRoll = true;
                    rollcooldown = 1f;
                    canplayturn = false;
                    StartCoroutine("UpdateTurn");
                }
            }
            else
            {
                if (CanRoll)
                {
                    DOTween.Kill("jump", false);//解决跳跃和滑铲同时按下状态为停止跳跃
                    // If a lane tween is still moving the player, snaps to the lane's X in 0.1 s.
                    if (transform.position.x != PlayerX)
                        transform.DOMoveX(PlayerX, 0.1f);

                    playerAnim.Play(roll);//滑铲动画
                    // Each roll at speed 10 or more costs 4: 14 drops to 10, and a second roll
                    // before SpeedUp climbs back gives 6; below 10 a roll keeps the speed.
                    if (RunSpeed >= 10)
                    {
                        RunSpeed -= 4;
                        if (!IsSpeedUp)
                        {
                            StartCoroutine("SpeedUp");
                        }
                    }
                    transform.DOMoveY(0, 0.2f);//复原
                    StartCoroutine("Slide");
                    CanRoll = false;
                    CanJump = true;
                    jumpcooldown = 1f;
                    canplayturn = false;
                    StartCoroutine("UpdateTurn");
                }
            }
        }
    }
    IEnumerator UpdateTurn()//解决换道播放最后动画卡顿问题
    {
        yield return new WaitForSeconds(1.1f);
        canplayturn = true;
        StopCoroutine("UpdateTurn");
        yield return 0;
    }
    IEnumerator Slide()
    {
        playercollider.center = new Vector3(0f, 0.5f, 0f);
        //碰撞器变小（玩家先滑铲再进障碍物碰撞进死亡）
        playercollider.height = 0f;
        yield return new WaitForSeconds(0.8f);
        playercollider.center = new Vector3(0f, 1f, 0f);
        playercollider.height = 2f;
        StopCoroutine("Slide");
        yield return 0;
    }

    /// <summary>
    /// AI runners and the objects named CameraCheck or AICheck halve the speed by integer division
    /// (14 to 7, 7 to 3) and start SpeedUp. OverLine stops the run and starts the finish camera;
    /// any other trigger counts as a crash.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("AI") || other.name == "CameraCheck" || other.name == "AICheck")
        {
            RunSpeed /= 2;
            StartCoroutine("SpeedUp");
        }
        else if (other.CompareTag("OverLine"))
        {
            CanRun = false;

            cameraMove = true;
            playerAnim.SetBool("Idle", true);
            StartCoroutine("CameraOverMove");
        }
        else
        {
            CanRun = false;
            playerAnim.Play("AIdie");
            StartCoroutine("ReStart");
        }
    }
    /// <summary>
    /// Adds 1 every 0.5 s while below 14, so from 7 it takes seven steps, about 3.5 s, to reach
    /// full speed, then clears IsSpeedUp.
    /// </summary>
    IEnumerator SpeedUp()
    {
        IsSpeedUp = true;
        while (true)
        {
            if (RunSpeed < 14)
            {
                yield return new WaitForSeconds(0.5f);
                RunSpeed += 1;
                yield return 0;
            }
            else
            {
                IsSpeedUp = false;
                StopCoroutine("SpeedUp");
                yield return 0;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Swings the camera to local X -5 and back over 4 s, and moves it to local Z 2 and Y 3 over 2
    /// s without returning; meanwhile LateUpdate keeps it aimed at the player.
    /// </summary>
    private IEnumerator CameraOverMove()
    {
        Camera.main.transform.DOLocalMoveX(-5, 2).SetLoops(2, LoopType.Yoyo);
        Camera.main.transform.DOLocalMoveZ(2, 2).SetLoops(1, LoopType.Yoyo);
        Camera.main.transform.DOLocalMoveY(3, 2).SetLoops(1, LoopType.Yoyo);
        StopCoroutine("CameraOverMove");
        yield return 0;
    }

    /// <summary>
    /// Respawns 1.08 s after a crash, 45 units back on world Z at Y 0, keeping the lane X.
    /// </summary>
    private IEnumerator ReStart()
    {
        yield return new WaitForSeconds(1.08f);
        CanRun = true;
        this.transform.position = new Vector3(this.transform.position.x,0, this.transform.position.z-45);

        StopCoroutine("ReStart");
        yield return 0;
    }
    /// <summary>
    /// Runs from Start so DoJumpOrRoll has state names to play on the first swipe.
    /// </summary>
    private void InitAnim()
    {
        jump = RaceInitAndSave.Instance.Jump;
        roll = RaceInitAndSave.Instance.Roll;
    }
}
