/*
 * Covers helper scripts: the CarTest driver, screen-edge placement, the canvas camera and
 * frame-rate text, the music singleton and PathScript. The CarTest case clones a traffic car and
 * swaps its AI for CarTest, then feeds it axes and messages through Host. Placement results are
 * checked against the visible area of the main camera.
 */
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void TestCarDrivesByAxesAndApproachesTheNearestCar()
    {
        using (Game game = new Game())
        {
            game.ToRace();
            // The clone keeps CarControl but loses AiControl, so only CarTest drives it.
            GameObject car = (GameObject)Object.Instantiate(game.Find("Ai2"));
            Object.DestroyImmediate(car.GetComponent<AiControl>());
            car.AddComponent<CarTest>();
            // The Vertical axis goes straight into CarControl.vertical: 1 here and -1 at the end.
            Host.Axis("Vertical", 1);
            game.Do("wait 0.1");
            Assert.Equal(1, car.GetComponent<CarControl>().vertical);
            float start = Vector3.Distance(car.transform.position, game.Find("Ai1").transform.position);
            // Entering Ai1's trigger and calling FindClosest make the car approach Ai1. The ask
            // panel is up at 1.5 s, and 3 s later the distance has shrunk to a quarter.
            Host.Send(car, "OnTriggerEnter", game.Get<Collider>("Ai1Trigger"));
            Host.Send(car, "FindClosest");
            game.Do("wait 1.5");
            Assert.True(game.Active("ask"));
            game.Do("wait 3");
            Assert.Equal(start / 4, Vector3.Distance(car.transform.position, game.Find("Ai1").transform.position), 0);
            Assert.False(game.Active("ask"));
            // By then the stopped car has either answered or fled with its aim marker on.
            Assert.True(game.Active("answer") || game.Find("Ai1/aim").activeSelf);
            Host.Axis("Vertical", -1);
            game.Do("wait 0.1");
            Assert.Equal(-1, car.GetComponent<CarControl>().vertical);
        }
    }

    [Fact]
    public void ObjectsArePlacedAtScreenEdgesAndScaledToAShareOfTheWidth()
    {
        using (Game game = new Game())
        {
            GameObject target = game.ToGarage().Find("XScaleModifayer");
            // The object's default screen bounds are 180 to 215 wide.
            Assert.InRange(PreviewScreenUtil.getObjectBounds(target).width, 180, 215);
            // The view reaches 10/√3 ≈ 5.77 above and below its centre at y 2, and 16/9 of that, ≈
            // 10.26, to either side.
            float halfHeight = 10 * Mathf.Pow(3, -0.5f), halfWidth = halfHeight * 16 / 9;
            target.ScreenPlacement(ScreenPosition.UpperLeft);
            Assert.Equal(new Vector3(-halfWidth, 2 + halfHeight, 0).ToString(), target.transform.position.ToString());
            // The (96, 54) offset pulls Right in by a tenth of each half-extent, giving x ≈ 9.24
            // and y ≈ 2 − 0.58.
            target.transform.ScreenPlacement(ScreenPosition.Right, new Vector2(96, 54));
            Assert.Equal(new Vector3(0.9f * halfWidth, 2 - 0.1f * halfHeight, 0).ToString(), target.transform.position.ToString());
            target.ScreenPlacement(ScreenPosition.Middle, Camera.main);
            Assert.Equal(new Vector3(0, 2, 0).ToString(), target.transform.position.ToString());
        }
    }

    [Fact]
    public void CanvasGetsTheMainCameraAndTheFrameRateShows()
    {
        using (Game game = new Game())
        {
            Camera startCamera = Camera.main;
            // The Loading canvas uses the main camera from start-up as its worldCamera.
            Assert.Same(startCamera, game.Do("wait 0.1").Get<Canvas>("Loading").worldCamera);
            game.ToCity();
            // The fps text shows 29 or 30.
            Assert.Matches("^FPS: (29|30)$", game.Text("fps"));
            // At level index 20 the won window shows lastLevel instead of won.
            Singleton<GameManager>.Instance.currentLevelIndex = 20;
            game.Do("click wonWindow SetActive true");
            Assert.True(game.Active("lastLevel") && !game.Active("won"));
        }
    }

    [Fact]
    public void MusicPlaysStopsAndTakesFifteenPercentOfTheVolume()
    {
        using (Game game = new Game())
        {
            MainAudio music = Singleton<MainAudio>.Instance;
            Assert.Contains("MainAudio plays", game.ToGarage().Output.ToString());
            // Volume 0.8 becomes 0.12 on the source, 15 percent. Stop and then Play are logged in
            // that order at the end.
            music.Volume(0.8f);
            music.Stop();
            music.Play();
            Assert.Equal(0.12f, music.audio.volume, 5);
            Assert.EndsWith("MainAudio stops\nAudio: MainAudio plays\n", game.Output.ToString().Replace("\r", ""));
        }
    }

    [Fact]
    public void PathsAreReachedThroughPathScript()
    {
        using (Game game = new Game())
        {
            game.ToCity();
            // PathScript's first interface is the Spline on the path object.
            Assert.Same(game.Get<Spline>("path"), PathScript.Instance.Interfaces[0]);
        }
    }
}
