/*
 * Drives the race and city scenes through scripted Game steps and checks car physics, the
 * pull-over chase, traffic AI and scene props. Each test opens a fresh Game in a using block. It
 * reads results back from wheel colliders, components and the static GameData and PlayerCar
 * fields. Chase is the shared way to get a fleeing car: it tries each traffic car in turn and is
 * also called from StartupTests. Wait lengths are picked to land just before or just after the
 * delays the assertions probe.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DrivingTests
{
    /// <summary>
    /// Resolves a wheel by its hierarchy path, such as PlayerCar/wheelBL, so assertions can read
    /// motorTorque, steerAngle and rpm directly.
    /// </summary>
    static WheelCollider Wheel(string path) { return Host.Find(path).GetComponent<WheelCollider>(); }

    // Pulls the traffic cars over in turn until one flees; returns it.
    internal static GameObject Chase(Game game)
    {
        // Tries traffic cars Ai1 to Ai3. Each attempt enters that car's trigger, sounds the siren
        // and waits 2.1 s for the driver to decide.
        for (int i = 1; i <= 3; i++)
        {
            game.Do("send PlayerCar OnTriggerEnter Ai" + i + "Trigger", "click GamePlayButtons Click Siren", "wait 2.1");
            // The distanceAndLife panel marks a car that ran, so that car is the robber.
            if (game.Active("distanceAndLife")) return game.Find("Ai" + i);
            // Otherwise the answer panel must be showing. Leaving the trigger 1.5 s later frees
            // the player to stop the next car.
            Assert.True(game.Active("answer"));
            game.Do("wait 1.5", "send PlayerCar OnTriggerExit Ai" + i + "Trigger");
        }
        // If all three cars stop, the test fails here and the return after it is never reached.
        Assert.Fail("no car fled");
        return null;
    }

    [Fact]
    public void ButtonsAndTiltTurnTheWheelsAndTheCameraFollows()
    {
        using (Game game = new Game())
        {
            game.ToRace().Do("wait 1");
            // Before any button is pressed the rear wheel has no drive.
            Assert.Equal(0, Wheel("PlayerCar/wheelBL").motorTorque);
            game.Do("click GamePlayButtons Click Gas", "click GamePlayButtons Click Left", "wait 1");
            // Within one second, Gas gives about 10 torque and Left gives a full lock of -30
            // degrees on the front wheels.
            Assert.Equal(10, Wheel("PlayerCar/wheelBL").motorTorque, 0);
            Assert.Equal(-30, Wheel("PlayerCar/wheelFR").steerAngle);
            // Pressing Right after full left lock sweeps the angle past zero within a second.
            game.Do("wait 2", "click GamePlayButtons Click Right", "wait 1");
            Assert.True(Wheel("PlayerCar/wheelFR").steerAngle > 0, "full lock left, then right for a second");
            // NoSteer centres the wheels and Brake drives the rear torque below -5.
            game.Do("click GamePlayButtons Click NoSteer", "click GamePlayButtons Click Brake", "wait 1");
            Assert.Equal(0, Wheel("PlayerCar/wheelFL").steerAngle);
            Assert.True(Wheel("PlayerCar/wheelBR").motorTorque < -5);
            // Forcing 435 rpm puts the car over its top speed, so a fresh Gas press must leave the
            // torque under 1.
            Wheel("PlayerCar/wheelBL").rpm = 435;
            game.Do("click GamePlayButtons Click Gas", "wait 1");
            Assert.True(Wheel("PlayerCar/wheelBL").motorTorque < 1, "over the top speed the gas is dropped");
            // Control switches to tilt input, and a tilt of 2 gives a steer angle of 15, checked
            // to three decimals.
            game.Do("click GamePlayButtons Click Control", "tilt 2", "wait 0.1");
            Assert.Equal(15, Wheel("PlayerCar/wheelFL").steerAngle, 3);
            // The chase camera sits about 8 behind the car and 3 above it.
            Vector3 camera = Camera.main.transform.position;
            Assert.Equal(-8, camera.z, 1);
            Assert.Equal(3, camera.y, 0);
        }
    }

    [Fact]
    public void PulledOverCarsPayOrFleeAndHitsWinTheChase()
    {
        using (Game game = new Game())
        {
            GameObject robber = Chase(game.ToRace());
            // Cars that paid before the robber fled leave experience points in multiples of 50.
            int paid = GameData.ExperiencePoints;
            Assert.True(paid > 0 && paid % 50 == 0);
            // The chase turns on the red light and the robber's aim marker, and it raises the
            // robber's top speed to 75.
            Assert.True(game.Active("PlayerCar/red") && robber.GetComponent<AiControl>().aim.activeSelf);
            Assert.Equal(75, robber.GetComponent<CarControl>().maxSpeed);
            // After 0.3 s the red and blue lights alternate, so exactly one of them is enabled.
            game.Do("wait 0.3");
            Assert.True(PlayerCar.Instance.red.enabled != PlayerCar.Instance.blue.enabled);
            // Nine impacts at speed 5 win the chase here. The armour test below shows that armour
            // lowers the count.
            for (int hit = 0; hit < 9; hit++) game.Do("send PlayerCar OnCollisionEnter " + robber.name + " 5");
            Assert.True(game.Active("wonWindow") && game.Active("won"));
            // A win pays 100 more points, freezes time, hides the robber and cuts its motor to 2.
            Assert.Equal(paid + 100, GameData.ExperiencePoints);
            Assert.Equal(0, Time.timeScale);
            Assert.False(robber.activeSelf);
            Assert.Equal(2, robber.GetComponent<CarControl>().motorMax);
            // Continue resumes play, and the robber comes back only after about 20 s.
            game.Do("click GamePlayButtons Click Continue", "wait 20.1");
            Assert.True(robber.activeSelf);
        }
    }

    [Fact]
    public void HitsNeededFollowArmourAndSlowImpactsDoNotCount()
    {
        using (Game game = new Game())
        {
            game.ToCity();
            // Armour 0.5 is set in the city before StartRace begins the race.
            PlayerCar.armor = 0.5f;
            GameObject robber = Chase(game.StartRace());
            // Five hits at speed 5 plus one at speed 2 leave one sixth of the life bar (1/6). The
            // slow impact is ignored, so six counted hits are needed at this armour, against nine
            // above.
            for (int hit = 0; hit < 5; hit++) game.Do("send PlayerCar OnCollisionEnter " + robber.name + " 5");
            game.Do("send PlayerCar OnCollisionEnter " + robber.name + " 2");
            Assert.False(game.Active("wonWindow"));
            Assert.Equal(1 / 6f, game.Get<UnityEngine.UI.Image>("thiefLifeFill").fillAmount, 3);
            // Speed 2.1 is just over the threshold, so this impact is the sixth counted hit and
            // wins.
            game.Do("send PlayerCar OnCollisionEnter " + robber.name + " 2.1");
            Assert.True(game.Active("wonWindow"));
        }
    }

    [Fact]
    public void FallingBehindPast99PercentLosesAndEveryThirdWinGivesAFasterRobber()
    {
        using (Game game = new Game())
        {
            game.ToRace();
            // A win count of 3 makes the next robber faster: its top speed is 90 instead of 75,
            // and the count restarts at 0.
            PlayerCar.winCount = 3;
            GameObject robber = Chase(game);
            Assert.Equal(90, robber.GetComponent<CarControl>().maxSpeed);
            Assert.Equal(0, PlayerCar.winCount);
            // At z 247 the chase goes on and at 248 it is lost, which pins the loss distance
            // between the two.
            game.Do("move " + robber.name + " 0 0 247", "wait 0.1");
            Assert.False(game.Active("gameoveeWindow"));
            game.Do("move " + robber.name + " 0 0 248", "wait 0.1");
            Assert.True(game.Active("gameoveeWindow"));
            Assert.Equal(0, Time.timeScale);
            // Either loss message is accepted.
            Assert.Contains(game.Text("gameoveeWindow/messageText"), new[] { "The robber got away.", "Too far behind." });
        }
    }

    [Fact]
    public void TheSameCarIsNotStoppedTwiceInARow()
    {
        using (Game game = new Game())
        {
            // The siren is pressed twice, 4 s apart, for the same car. Only the first press may
            // play it, so the log holds a single siren line.
            game.ToRace().Do("send PlayerCar OnTriggerEnter Ai1Trigger", "click GamePlayButtons Click Siren", "wait 4");
            game.Do("click GamePlayButtons Click Siren");
            Assert.Single(game.Output.ToString().Split('\n'), l => l.Contains("siren plays"));
        }
    }

    [Fact]
    public void ResetSetsTheCarUprightAndAwayFromWalls()
    {
        using (Game game = new Game())
        {
            Transform car = game.ToRace().Find("PlayerCar").transform;
            // The car is tilted 20 degrees on x and 40 on z. Reset must zero both and move the car
            // to x -1.5.
            car.rotation = Quaternion.Euler(20, 0, 40);
            game.Do("click GamePlayButtons Click Reset");
            Assert.Equal(0, car.eulerAngles.x + car.eulerAngles.z, 3);
            Assert.Equal(-1.5f, car.position.x, 3);
            // A wall on layer 9 at x -8 pushes the reset position right, to -1.5 + (13 - 6) × 0.5
            // = 2.
            GameObject left = new GameObject("leftWall") { layer = 9 };
            left.AddComponent<BoxCollider>().size = new Vector3(1, 4, 400);
            left.transform.position = new Vector3(-8, 2, 0);
            game.Do("click GamePlayButtons Click Reset");
            Assert.Equal(-1.5f + (13 - 6) * 0.5f, car.position.x, 3);
        }
    }

    [Fact]
    public void AHitLampFliesOffAndIsDestroyed()
    {
        using (Game game = new Game())
        {
            // Touching the lamp makes its rigidbody dynamic. The lamp still exists at 4.9 s and is
            // gone at 5.1 s.
            game.ToRace().Do("send PlayerCar OnTriggerEnter lamp");
            Assert.False(game.Get<Rigidbody>("lamp").isKinematic);
            game.Do("wait 4.9");
            Assert.NotNull(game.Find("lamp"));
            game.Do("wait 0.2");
            Assert.Null(game.Find("lamp"));
        }
    }

    [Fact]
    public void TrafficDrivesSteersAwayReversesWhenStuckAndSleepsUnseen()
    {
        using (Game game = new Game())
        {
            // Ai1 is moved next to a wall on its left, while Ai3 already has one on its right.
            game.ToCity().Do("move Ai1 13.5 0.75 35", "wait 0.1");
            Assert.True(game.Get<CarControl>("Ai1").horizontal > 0, "wall on the left: steer right");
            Assert.True(game.Get<CarControl>("Ai3").horizontal < 0, "wall on the right: steer left");
            // This closer wall on Ai3's left must override the farther one on its right.
            GameObject near = new GameObject("nearWall") { layer = 9 };
            near.AddComponent<BoxCollider>().size = new Vector3(1, 4, 40);
            near.transform.position = new Vector3(8.5f, 0.75f, 67);
            game.Do("wait 0.1");
            Assert.True(game.Get<CarControl>("Ai3").horizontal > 0, "the nearer hit, on the left, wins");
            // Samples Ai2's throttle every 0.03 s, 130 times in all, recording F for forward and R
            // for reverse.
            string drive = string.Concat(Enumerable.Range(0, 130).Select(i => game.Do("wait 0.03").Get<CarControl>("Ai2").vertical > 0 ? 'F' : 'R'));
            // A stuck car alternates runs of 29 to 32 samples, roughly 0.9 s in each direction.
            Assert.Matches(new Regex("RF{29,32}R{29,32}F"), drive);
            // The rear wheel torque has a magnitude of 6, and its sign matches the last sampled
            // direction.
            Assert.Equal(6, Wheel("Ai2/wheelBR").motorTorque * (drive.Last() == 'F' ? 1 : -1));
            // Leaving the camera view puts Ai2 to sleep, with both controllers off and the
            // rigidbody kinematic. Becoming visible wakes it again.
            game.Do("send Ai2Trigger OnBecameInvisible");
            Assert.False(game.Get<AiControl>("Ai2").enabled || game.Get<CarControl>("Ai2").enabled);
            Assert.True(game.Get<Rigidbody>("Ai2").isKinematic);
            game.Do("send Ai2Trigger OnBecameVisible");
            Assert.True(game.Get<AiControl>("Ai2").enabled && !game.Get<Rigidbody>("Ai2").isKinematic);
        }
    }
}
