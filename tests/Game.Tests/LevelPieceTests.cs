/*
 * Builds preview levels from piece records and plays each piece's behaviour by sending the contact
 * messages the physics engine would send (OnCollisionStay2D, OnTriggerEnter2D, OnTriggerExit2D)
 * straight to the piece's collider objects. It then moves time forward with wait commands and
 * checks velocities, positions, animations, texts and sounds. Body makes a free ball whose
 * ColliderMessage type decides how a piece treats it, and Contact hands a piece the other side's
 * Collider2D. Objects the whole level uses, such as LevelUI or a border, are made before Preview
 * where a test needs them.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Type = ColliderMessage.ColliderType;

/// <summary>The pieces the preview builds, with contacts delivered as the physics engine would.</summary>
public class LevelPieceTests : Level
{
    /// <summary>
    /// Gate 1 sits at -400|0 turned 0 and gate 2 at 400|0 turned 90, so a speed kept along the exit
    /// gate can be told apart from the entry velocity.
    /// </summary>
    const string Portal = "{'name':'Edit_Portal','texture':'Editor_Portal2','linepos01':'-400|0','linepos02':'400|0','rotate01':'0','rotate02':'90'}";

    /// <summary>
    /// A ball that belongs to no piece; the pieces check its ColliderMessage type, so the same ball
    /// can stand in for a player ball, a block or an unknown body. Mass defaults to 1.
    /// </summary>
    static GameObject Body(Type type, float mass = 1)
    {
        GameObject go = new GameObject("ball");
        go.AddComponent<Rigidbody2D>().mass = mass;
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<ColliderMessage>().mColliderType = type;
        return go;
    }

    /// <summary>
    /// A Collider2D is sent as it is; any other component is replaced by its object's Collider2D (a
    /// Rigidbody2D ball, for example). DontRequireReceiver lets the message reach an object that
    /// has no handler without raising an error.
    /// </summary>
    static void Contact(Transform to, string message, Component other)
    {
        to.gameObject.SendMessage(message, other is Collider2D ? other : other.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Name of the animation on track 0 of the pig's skeleton, or null when nothing plays there.
    /// </summary>
    static string Anim()
    {
        Spine.TrackEntry e = Part<SkeletonAnimation>("Object_Pig(Clone)", "ObjIcon/piggy").AnimationState.GetCurrent(0);
        return e == null ? null : e.Animation.Name;
    }

    [Theory, InlineData("PlayerBall", 0.1f), InlineData("GravitySolid", 0.1f), InlineData("Line", 0.02f), InlineData("cc2d", 0.01f), InlineData("None", 0f)]
    public void ConveyorPushesWhatTouchesItsTopAlongItScaledByFriction(string kind, float push)
    {
        // Turned 90 degrees, the belt runs along y, so the whole push lands in velocity.y and x
        // stays 0.
        Preview(Pig, "{'name':'Edit_Conveyor','size':'300|40','pos':'0|-100','rotate':'90','friction':'2'}");
        Draw();
        Rigidbody2D body = kind == "Line" || kind == "cc2d" ? DrawnLine : Body(Enum.Parse<Type>(kind)).GetComponent<Rigidbody2D>();
        // For cc2d the contact comes from the line's child collider, while the velocity is still
        // read from the line's body.
        GameObject hit = kind == "cc2d" ? body.transform.Find("cc2d").gameObject : body.gameObject;
        Part("Object_Conveyor(Clone)", "ObjIcon/collider_top").gameObject.SendMessage("OnCollisionStay2D", new Collision2D(hit));
        Assert.Equal(0, body.velocity.x, 6);
        Assert.Equal(push / 60, body.velocity.y, 6);
    }

    [Fact]
    public void BeltSpansItsWidthAndPushesATrajectoryThroughItsSegments()
    {
        // A 600-wide belt, and a trajectory curving from 0|0 to 30|0 with a body of its own.
        Preview(Pig, "{'name':'Edit_Conveyor','size':'600|60','pos':'0|-100','rotate':'90','friction':'2'}",
            "{'name':'Edit_Trajectory','texture':'component','collider':1,'rigidbody':1,'showline':1,'rotate':'0','linewidth':'10','linepos':'0|0','start':'0|0','beziera':'10|10','bezierb':'20|10','end':'30|0'}");
        Draw();
        Transform top = Part("Object_Conveyor(Clone)", "ObjIcon/collider_top");
        // The top collider spans the belt's 600 width as a strip 10 high.
        Assert.Equal(new Vector2(600, 10), top.GetComponent<BoxCollider2D>().size);
        Rigidbody2D path = Part<Rigidbody2D>("Object_Trajectory(Clone)", "Line");
        top.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(path.transform.Find("cc2d").gameObject));
        // A contact through the trajectory's cc2d child adds 0.01 / mass / 60, using the
        // trajectory's own mass.
        Assert.Equal(0.01f / path.mass / 60, path.velocity.y, 6);
    }

    [Fact]
    public void PortalSendsBallOutOfTheOtherGateAtItsSpeedAlongThatGate()
    {
        Preview(Portal);
        // Each gate's trigger is on its transfer child.
        Transform gate1 = Part("Object_Portal(Clone)", "Portal_01/transfer"), gate2 = Part("Object_Portal(Clone)", "Portal_02/transfer");
        Rigidbody2D ball = Body(Type.PlayerBall).GetComponent<Rigidbody2D>();
        Collider2D plain = new GameObject("plain").AddComponent<BoxCollider2D>();
        // The entry speed is 5, since |(3, 4)| = 5.
        ball.velocity = new Vector2(3, 4);
        // Entering gate 1 moves the ball onto gate 2, stops it and switches gate 2's rebound
        // collider off; a plain collider entering gate 2 changes none of this.
        Contact(gate1, "OnTriggerEnter2D", ball);
        Contact(gate2, "OnTriggerEnter2D", plain);
        Assert.Equal(gate2.position, ball.transform.position);
        Assert.Equal(Vector2.zero, ball.velocity);
        Assert.False(Part<PolygonCollider2D>("Object_Portal(Clone)", "Portal_02/rebound").enabled);
        // The entry into gate 2 that follows the jump sends the ball out at its earlier speed
        // along that gate, which is turned 90: (0, 5).
        Contact(gate2, "OnTriggerEnter2D", ball);
        Assert.Equal(0, ball.velocity.x, 4);
        Assert.Equal(5, ball.velocity.y, 4);
        // Leaving gate 2 switches its rebound back on, and a fresh entry then sends the ball over
        // to gate 1.
        Contact(gate2, "OnTriggerExit2D", ball);
        Assert.True(Part<PolygonCollider2D>("Object_Portal(Clone)", "Portal_02/rebound").enabled);
        Contact(gate2, "OnTriggerEnter2D", ball);
        Assert.Equal(gate1.position, ball.transform.position);
        Contact(gate1, "OnTriggerEnter2D", plain);
        // Unity's object truth test: the plain collider has not been destroyed by either gate.
        Assert.True(plain);
    }

    [Fact]
    public void PortalDestroysBlocksAndDrawnLinesOnly()
    {
        // The block and the drawn line's cc2d are gone after the 0.1 s wait, while a body of type
        // None passes through a gate and survives.
        Preview(Pig, Portal, Solid(1));
        Draw();
        GameObject other = Body(Type.None);
        Contact(Part("Object_Portal(Clone)", "Portal_01/transfer"), "OnTriggerEnter2D", Part<Collider2D>("Object_Solid_Gravity(Clone)"));
        Contact(Part("Object_Portal(Clone)", "Portal_02/transfer"), "OnTriggerEnter2D", DrawnLine.transform.Find("cc2d"));
        Contact(Part("Object_Portal(Clone)", "Portal_02/transfer"), "OnTriggerEnter2D", other.transform);
        Run("wait 0.1");
        Assert.Null(GameObject.Find("Object_Solid_Gravity(Clone)") ?? GameObject.Find("DrawLine(Clone)"));
        Assert.True(other);
    }

    [Fact]
    public void BorderRemovesBlocksCoinsAndLinesAndReportsThePigsFall()
    {
        // LevelUI and a border carrying ColliderMessage and DestroyBorder are made before Preview;
        // the pig's fall is read from LevelUI.mIsPigDead.
        LevelUI ui = new GameObject("LevelUI").AddComponent<LevelUI>();
        GameObject border = new GameObject("border");
        border.AddComponent<ColliderMessage>();
        border.AddComponent<DestroyBorder>();
        Preview(Pig, Coins(1), Solid(1));
        Draw();
        Run("wait 1");
        Contact(border.transform, "OnTriggerEnter2D", Part<Collider2D>("Object_Solid_Gravity(Clone)"));
        Contact(border.transform, "OnTriggerEnter2D", Host.Find("Object_Coin(Clone)").Find("collider"));
        Contact(border.transform, "OnTriggerEnter2D", DrawnLine);
        // Blocks, coins and the line reach the border without marking the pig dead; only the pig's
        // own collider does, once 0.1 s has passed.
        Assert.False(ui.mIsPigDead);
        Contact(border.transform, "OnTriggerEnter2D", Part<Collider2D>("Object_Pig(Clone)"));
        Run("wait 0.1");
        Assert.True(ui.mIsPigDead);
        Assert.Null(GameObject.Find("Object_Solid_Gravity(Clone)") ?? GameObject.Find("Object_Coin(Clone)") ?? GameObject.Find("DrawLine(Clone)"));
        // The border reports the pig's fall but leaves the pig itself in place.
        Assert.True(Part("Object_Pig(Clone)"));
    }

    [Fact]
    public void PigCountsCoinsThatEnterIt()
    {
        LevelUI ui = new GameObject("LevelUI").AddComponent<LevelUI>();
        Preview(Pig, Coins(5), Solid(1));
        Draw();
        Run("wait 1");
        // The pig's mouth trigger is its ObjIcon/coins/destroy child.
        Transform mouth = Part("Object_Pig(Clone)", "ObjIcon/coins/destroy");
        // A gravity block entering the mouth is not counted and survives; one coin sets the
        // counter to "1/3", plays incoins and brings LevelUI's count to 1, with one ObjectCoin
        // left under the pile.
        Contact(mouth, "OnTriggerEnter2D", Part<Collider2D>("Object_Solid_Gravity(Clone)"));
        Contact(mouth, "OnTriggerEnter2D", Host.Find("Object_Coin(Clone)").Find("collider"));
        Run("wait 0.05");
        Assert.Equal("1/3", Part<Text>("Object_Pig(Clone)", "ObjIcon/coinNum").text);
        Assert.Equal("incoins", Anim());
        Assert.Equal(1, ui.mCoinCount);
        Assert.Equal(1, Part("Object_FallCoin(Clone)").GetComponentsInChildren<ObjectCoin>().Length);
        Assert.True(Part("Object_Solid_Gravity(Clone)"));
    }

    [Fact]
    public void PigFidgetsWhenIdleAndLoopsAnotherUntilDoOp()
    {
        // Timeline: nothing on track 0 at first; Slightly01 after 5 s idle; idle again a second
        // later; Slightly02 after 5 more seconds, still playing 2 s on; then DoOp switches at once
        // to Slightly03, back to idle within 1.1 s.
        Preview(Pig);
        Assert.Null(Anim());
        Run("wait 5");
        Assert.Equal("Slightly01", Anim());
        Run("wait 1");
        Assert.Equal("idle", Anim());
        Run("wait 5");
        Assert.Equal("Slightly02", Anim());
        Run("wait 2");
        Assert.Equal("Slightly02", Anim());
        Host.Find("Object_Pig(Clone)").gameObject.SendMessage("DoOp");
        Assert.Equal("Slightly03", Anim());
        Run("wait 1.1");
        Assert.Equal("idle", Anim());
    }

    /// <summary>
    /// Win plays win, shows huoxing2 and plays the fullcoin sound. Lost plays lose, ends on lose2,
    /// keeps huoxing2 hidden and plays no sound; Contains(null) is false, which matches the Lost
    /// row.
    /// </summary>
    [Theory, InlineData("Win", "win", "win", "SFX:fullcoin"), InlineData("Lost", "lose", "lose2", null)]
    public void WinAndLostLockThePigsAnimation(string call, string anim, string locked, string sound)
    {
        Preview(Pig, Coins(5));
        Draw();
        Run("wait 1");
        Host.Find("Object_Pig(Clone)").gameObject.SendMessage(call);
        Assert.Equal(anim, Anim());
        Assert.Equal(sound != null, Part("Object_Pig(Clone)", "ObjIcon/huoxing2").gameObject.activeSelf);
        Assert.Equal(sound != null, Platform.SoundOutput.Playing.Contains(sound));
        // A coin that enters after the end still counts (1/3), but 11 s later the animation is
        // still the end one rather than incoins.
        Contact(Part("Object_Pig(Clone)", "ObjIcon/coins/destroy"), "OnTriggerEnter2D", Host.Find("Object_Coin(Clone)").Find("collider"));
        Run("wait 11");
        Assert.Equal(locked, Anim());
        Assert.Equal("1/3", Part<Text>("Object_Pig(Clone)", "ObjIcon/coinNum").text);
    }

    /// <summary>
    /// Speed 60 along the path. The open path 0|0 to 100|0 runs back and forth, taking 100 / 60 ≈
    /// 1.67 s a leg, so at 2 s it moves at -60. The closed path is 100 + 100 + 141.4 ≈ 341 long,
    /// about 5.69 s a lap, so at 6 s it is on its first leg again at +60.
    /// </summary>
    [Theory, InlineData("0|0|100|0", 2, -60, 0), InlineData("0|0|100|0|100|100|0|0", 6, 60, 0)]
    public void MoveSolidRunsItsPathBackOrRound(string path, float seconds, float vx, float vy)
    {
        Preview(Solid(4, s: 60, vec: path));
        RectTransform icon = Part<RectTransform>("Object_Solid_Move(Clone)");
        Rigidbody2D body = icon.GetComponent<Rigidbody2D>();
        for (int i = 0; i < seconds * 60; i++)
        {
            Player.Step(1 / 60f);
            // The test moves the icon itself by velocity / 60 after each 1/60 s step, so the piece
            // sees its position advance along the path.
            icon.anchoredPosition += body.velocity / 60;
            // Step 60 is one second in, still on the first leg, heading along +x at 60.
            if (i == 60) Assert.Equal(new Vector2(60, 0), body.velocity);
        }
        Assert.Equal(new Vector2(vx, vy), body.velocity);
    }

    [Fact]
    public void FixedRotationSolidTurns50DegreesASecondPerRotTime()
    {
        // The expected 100 degrees after one second is 50 per second times a rot time of 2.
        Preview(Solid(3, 0, 1, 2));
        Transform icon = Part("Object_Solid_FixedRotation(Clone)");
        float z = icon.localEulerAngles.z;
        Run("wait 1");
        Assert.Equal(100, icon.localEulerAngles.z - z, 2);
    }

    [Fact]
    public void RocketTakesTheLinePushesItAlongItselfAndReadiesAnother()
    {
        // The rocket sits at 200|200 turned 90, so its push runs along y.
        Preview(Pig, "{'name':'Edit_Rocket','pos':'200|200','rotate':'90'}");
        Draw();
        Transform rocket = Part("Object_Rocket(Clone)", "ObjRocket(Clone)");
        // Taking the line reparents the rocket under it and readies a new active rocket at the
        // piece's 200|200.
        Host.Find("Object_Rocket(Clone)").GetComponent<ObjectRocket>().SetTriggerLine(DrawnLine);
        Assert.Same(DrawnLine.transform, rocket.parent);
        Transform next = Part("Object_Rocket(Clone)", "ObjRocket(Clone)");
        Assert.True(next.gameObject.activeSelf);
        Assert.Equal(new Vector3(200, 200), next.localPosition);
        Run("wait 1");
        // After one second the line moves straight up at 30.
        Assert.Equal(0, DrawnLine.velocity.x, 3);
        Assert.Equal(30, DrawnLine.velocity.y, 3);
    }

    [Fact]
    public void MountPointHingesTheFirstLineOnly()
    {
        Preview(Pig, "{'name':'Edit_MountPoint','pos':'-200|200'}");
        Draw();
        ObjectMountPoint mount = Host.Find("Object_MountPoint(Clone)").GetComponent<ObjectMountPoint>();
        // The second call, with the pig's body, leaves the hinge on the first line.
        mount.SetTriggerLine(DrawnLine);
        mount.SetTriggerLine(Part<Rigidbody2D>("Object_Pig(Clone)"));
        Assert.Same(DrawnLine, Part<HingeJoint2D>("Object_MountPoint(Clone)").connectedBody);
    }

    [Fact]
    public void CloseAssistDrawLineSwitchesOffTheGuidesColliders()
    {
        Preview("{'name':'Edit_Tips','linepos':'0|0','loop':1,'vec':'0|0|100|0|100|100'}");
        ObjectTips tips = Host.Find("Object_Tips(Clone)").GetComponent<ObjectTips>();
        // The looped three-point guide path has three enabled colliders; CloseAssistDrawLine
        // switches all of them off while line(Clone) stays active.
        Assert.Equal(3, Array.FindAll(tips.GetComponentsInChildren<BoxCollider2D>(), c => c.enabled).Length);
        tips.CloseAssistDrawLine();
        Assert.Empty(Array.FindAll(tips.GetComponentsInChildren<BoxCollider2D>(), c => c.enabled));
        Assert.True(Host.Find("line(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void SpineSucceedsOncePlaysEffectThenTellsTheEnd()
    {
        Preview("{'name':'Edit_Spine','path':'Spine01','linepos':'10|20','target_pos':'5|5','target_rot':'0'}");
        ObjectSpine spine = Host.Find("Object_Spine(Clone)").GetComponent<ObjectSpine>();
        int over = 0;
        spine.Event_SpineTweenOver = () => over++;
        // A second GameSucceed does not play the hit sound again.
        spine.GameSucceed();
        spine.GameSucceed();
        Assert.Single(Platform.SoundOutput.Playing.FindAll(s => s == "SFX:hit"));
        // The effect appears between 0.95 and 1.05 s, and the end is reported between 2.75 and
        // 2.85 s; calling SpineTweenOver after that does not report it a second time.
        Run("wait 0.95");
        Assert.Equal(0, Host.Find("effect").childCount);
        Run("wait 0.1");
        Assert.Equal(1, Host.Find("effect").childCount);
        Run("wait 1.7");
        Assert.Equal(0, over);
        Run("wait 0.1");
        Assert.Equal(1, over);
        spine.SpineTweenOver();
        Run("wait 1");
        Assert.Equal(1, over);
    }

    [Fact]
    public void RubberIsASpringyBandBetweenItsEnds()
    {
        // The band's ends -50|0 and 50|0 lie in its own space, which linepos places at 0|-200
        // turned 30; its collider is 100 long, the distance between the ends, with bounciness 1.
        Preview("{'name':'Edit_Rubber','linepos':'0|-200','rotate':'30','start':'-50|0','end':'50|0','texture':'Rubber_mid'}");
        LineRenderer band = Part<LineRenderer>("Object_Rubber(Clone)", "Line");
        Assert.Equal(new Vector3(50, 0), band.GetPosition(1));
        Assert.Equal(new Vector3(0, -200), band.transform.localPosition);
        Assert.Equal(30, band.transform.localEulerAngles.z, 3);
        BoxCollider2D c = band.transform.Find("cc2d").GetComponent<BoxCollider2D>();
        Assert.Equal(100, c.size.x, 3);
        Assert.Equal(1, c.sharedMaterial.bounciness);
    }

    [Theory, InlineData("{'name':'Edit_Antigravity','size':'200|200','pos':'300|-300','rotate':'0'}", "Object_Antigravity(Clone)", "ObjIcon", 20)]
    [InlineData("{'name':'Edit_AirFan','area':'300|100','pos':'-300|-300','rotate':'90'}", "Object_AirFan(Clone)", "ObjIcon/area", 10)]
    public void ZonePushesTheBodiesInside(string piece, string name, string zone, float speed)
    {
        Preview(piece);
        Rigidbody2D body = Body(Type.PlayerBall, 2).GetComponent<Rigidbody2D>();
        Contact(Part(name, zone), "OnTriggerEnter2D", body);
        Run("wait 1");
        Assert.Equal(0, body.velocity.x, 3);
        Assert.Equal(speed, body.velocity.y, 3);
        Contact(Part(name, zone), "OnTriggerExit2D", body);
        Run("wait 1");
        Assert.Equal(speed, body.velocity.y, 3);
    }
}
