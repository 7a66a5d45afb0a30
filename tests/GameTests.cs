/*
 * Drives the game through the example host exactly as a typed session would: scenes are opened
 * with Program.Open, time passes only through "wait" frames, and contacts arrive through "hit".
 * Every test begins by reopening the menu, because Engine.objects, MessageCenter, DOTween's tween
 * list, Input.touches and Application.targetFrameRate are all static and outlive a test. Parallel
 * runs are disabled so that no two tests share that state at once. Several checks measure
 * positions and speeds over whole frames, so their bounds allow for rounding. The probe test
 * counts messages over a thousand random rolls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game through the scripts as the example joins them: its scenes, frames, touches and contacts.</summary>
public class GameTests
{
    /// <summary>
    /// Fails the test when the host could not read or apply a command.
    /// </summary>
    static void Run(string line) => Assert.Null(Program.Run(line));
    static Transform At(string path) => Program.Find(path).transform;
    static Animator Anim(string path) => Program.Find(path).GetComponent<Animator>();

    /// <summary>
    /// Open rebuilds the menu. The click loads the race and runs its first frame, so the race
    /// scripts have started before any assertion.
    /// </summary>
    static void StartRace()
    {
        Program.Open();
        Run("click Play");
    }

    /// <summary>
    /// Name and tag are the same, so "hit" finds the block by name while the scripts see its tag.
    /// </summary>
    static GameObject Block(string tag)
    {
        var block = new GameObject(tag) { tag = tag };
        block.AddComponent<Collider>();
        return block;
    }

    /// <summary>Forward speed over the next 0.2 s.</summary>
    static float Speed(Transform runner)
    {
        // 0.2 s is 12 frames, so the result is the distance covered in those frames divided by
        // 0.2.
        var z = runner.position.z;
        Run("wait 0.2");
        return (runner.position.z - z) / 0.2f;
    }

    [Theory]
    [InlineData("Play", "Player")]
    [InlineData("Shop", "Showcase")]
    public void MenuButtonClearsListenersAndLoadsItsScene(string button, string sceneObject)
    {
        Program.Open();
        var heard = 0;
        MessageCenter.AddMsgListener("AIturn1", data => heard++);
        Run("click " + button);
        MessageCenter.SendMessage("AIturn1");
        Assert.Equal(0, heard);
        Assert.NotNull(Program.Find(sceneObject));
        // Loading the next scene emptied the object list, so no menu object is left.
        Assert.Null(Program.Find("Shop"));
    }

    [Fact]
    public void RaceLaysObstacleRowsInLanes()
    {
        Application.targetFrameRate = -1;
        StartRace();
        var rows = Engine.objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.transform.position.z).ToList();
        Assert.NotEmpty(rows);
        foreach (var row in rows)
        {
            // Rows may lie only at z = -150, -125, …, 150, that is, -150 + 25i for i = 0 to 12.
            Assert.Contains(row.Key, Enumerable.Range(0, 13).Select(i => -150f + 25 * i));
            if (row.Any(o => o.name == "JumpOrRool(Clone)"))
                Assert.Equal(0f, Assert.Single(row).transform.position.x);
            else
                Assert.All(row, o =>
                {
                    Assert.Contains(o.name, new[] { "Jump1(Clone)", "Jump2(Clone)" });
                    Assert.Contains(o.transform.position.x, new[] { -10f, -5f, 0f, 5f, 10f });
                });
        }
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void ShowcasePlaysOnlyNamedMovesAfterItsCountdown()
    {
        Program.Open();
        Run("click Shop");
        // 0.95 s is 57 frames, which must still be before the showcase's first trigger.
        Run("wait 0.95");
        var anim = Anim("Showcase");
        Assert.Empty(anim.triggers);
        Run("wait 20");
        Assert.NotEmpty(anim.triggers);
        Assert.All(anim.triggers, t => Assert.True(Enum.IsDefined(typeof(Animations), t)));
    }

    [Fact]
    public void CameraDipsOnceForRollOrTurnAndComesBack()
    {
        StartRace();
        var camera = At("Player/Main Camera");
        var y = camera.localPosition.y;
        Run("hit Player/CameraCheck OverLine");
        // The block stands 24 units ahead of the camera probe.
        Block("rollOrturn").transform.position = At("Player/CameraCheck").position + new Vector3(0, 0, 24);
        Run("hit Player/CameraCheck rollOrturn");
        Run("wait 1");
        Run("hit Player/CameraCheck rollOrturn");
        Run("wait 1.5");
        // The expected value is y − 4 rather than y − 8, which checks that the second contact
        // during a dip does not deepen it.
        Assert.Equal(y - 4, camera.localPosition.y, 3);
        Run("wait 1.05");
        Assert.Equal(y, camera.localPosition.y, 3);
    }

    [Fact]
    public void PlayerSwipesChangeLaneJumpAndSlide()
    {
        StartRace();
        var player = At("Player");
        Run("swipe 120 0");
        Run("wait 0.5");
        Assert.Equal(5f, player.position.x, 3);
        Assert.Equal("Turn_R3", Anim("Player").state);
        // A 90-unit sideways swipe must leave the player in its lane, while 120 units moved it one
        // lane to x = 5.
        Run("swipe 90 0");
        Run("wait 0.5");
        Assert.Equal(5f, player.position.x, 3);

        Run("swipe 0 200");
        Assert.Equal(RaceInitAndSave.Instance.Jump, Anim("Player").state);
        Run("wait 0.48");
        // Precision 1 compares both values rounded to one decimal, so the top of the jump only
        // needs to be near 5.
        Assert.Equal(5f, player.position.y, 1);
        Run("wait 0.6");
        Assert.Equal(0f, player.position.y, 3);

        Run("swipe 0 -200");
        var body = player.GetComponent<CapsuleCollider>();
        Assert.Equal(RaceInitAndSave.Instance.Roll, Anim("Player").state);
        Assert.Equal(0f, body.height);
        Assert.InRange(Speed(player), 9f, 11f);
        Run("wait 0.7");
        Assert.Equal(2f, body.height);
    }

    [Fact]
    public void PlayerContactsSlowItSetItBackOrEndItsRace()
    {
        StartRace();
        var player = At("Player");
        Run("hit Player AI1");
        // A rival contact cuts the speed to 7. After 5 s it must be back at 14.
        Assert.Equal(7f, Speed(player), 2);
        Run("wait 5");
        Assert.Equal(14f, Speed(player), 2);

        Block("Jump");
        var z = player.position.z;
        Run("hit Player Jump");
        Assert.Equal("AIdie", Anim("Player").state);
        Assert.Equal(0f, Speed(player));
        Run("wait 0.9");
        // A fatal contact sets the runner back about 43 to 45 units along z, then running resumes
        // at 14.
        Assert.InRange(player.position.z, z - 45, z - 43);
        Assert.Equal(0f, player.position.y);
        Assert.Equal(14f, Speed(player), 2);

        Run("hit Player OverLine");
        Assert.True(Anim("Player").GetBool("Idle"));
        Assert.Equal(0f, Speed(player));
        Run("wait 2");
        var camera = At("Player/Main Camera");
        // After the finish, the camera settles at local y = 3, z = 2 and looks at the player's z.
        Assert.Equal(2f, camera.localPosition.z, 3);
        Assert.Equal(3f, camera.localPosition.y, 3);
        Assert.Equal(player.position.z, camera.lookAtPoint.z);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void RivalsJumpSlideAndTurnOnTheirMessagesAndStopAtTheLine(int n)
    {
        StartRace();
        var rival = At("AI" + n);
        var body = rival.GetComponent<CapsuleCollider>();
        MessageCenter.SendMessage("AIjumpOrturn" + n);
        Assert.Equal("Jump1", Anim("AI" + n).state);
        Run("wait 0.5");
        Assert.Equal(5f, rival.position.y, 1);
        Run("wait 0.6");
        Assert.Equal(0f, rival.position.y, 3);

        MessageCenter.SendMessage("AIrollOrturn" + n);
        Assert.Equal("Rool2", Anim("AI" + n).state);
        Assert.Equal(0f, body.height);
        Run("wait 0.9");
        Assert.Equal(2f, body.height);

        var centre = rival.position.x;
        var lane = centre;
        for (int i = 0; i < 5; i++)
        {
            MessageCenter.SendMessage("AIturn" + n);
            Run("wait 0.6");
            // Each turn moves the rival 2 units. Over five turns it must never leave ±2 of where
            // it started.
            Assert.Equal(2f, Math.Abs(rival.position.x - lane), 3);
            lane = rival.position.x;
            Assert.InRange(lane, centre - 2.01f, centre + 2.01f);
        }

        Block("Jump");
        var z = rival.position.z;
        Run($"hit AI{n} Jump");
        Assert.Equal("AIdie", Anim("AI" + n).state);
        Run("wait 1.1");
        Assert.InRange(rival.position.z, z - 45, z - 44);
        Assert.Equal(10f, Speed(rival), 2);

        Run($"hit AI{n} OverLine");
        Assert.True(Anim("AI" + n).GetBool("RunOver"));
        Run("wait 1.2");
        Assert.Equal(0f, Speed(rival));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void ProbeSendsOnlyItsOwnRunnersMessageNineTimesInTen(int n)
    {
        StartRace();
        var heard = new Dictionary<string, int>();
        foreach (var message in new[] { "AIjumpOrturn", "AIrollOrturn", "AIturn" })
            for (int i = 1; i <= 4; i++)
            {
                var name = message + i;
                heard[name] = 0;
                MessageCenter.AddMsgListener(name, data => heard[name]++);
            }
        // The prefabs are read from the Resources folder beside the test binary. Their copies get
        // the "(Clone)" names that the hits below use.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Obstacles/Jump1"));
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Obstacles/JumpOrRool"));
        for (int i = 0; i < 1000; i++)
        {
            Run($"hit AI{n}/AICheck Jump1(Clone)");
            Run($"hit AI{n}/AICheck JumpOrRool(Clone)");
            Run($"hit AI{n}/AICheck OverLine");
        }
        // Over 1000 contacts each, about nine in ten must send the runner's message.
        Assert.InRange(heard["AIjumpOrturn" + n], 850, 950);
        Assert.InRange(heard["AIrollOrturn" + n], 850, 950);
        // The sum covers all twelve counters, including AIturn of runner n. Equality means no
        // other runner heard anything and no turn message was sent.
        Assert.Equal(heard["AIjumpOrturn" + n] + heard["AIrollOrturn" + n], heard.Values.Sum());
    }
}
