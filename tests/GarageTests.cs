using UnityEngine;
using Xunit;

public class GarageTests
{
    [Fact]
    public void ScrollingWrapsAndShowsEachCarsStatsAndLock()
    {
        using (Game game = new Game())
        {
            game.ToGarage().Do("click GarageButtons Click Play", "click GarageButtons ScrollCars -1");
            Assert.True(game.Active("Car3"));
            Assert.False(game.Active("Car0"));
            Assert.Equal("Minigun", game.Text("gunName"));
            Assert.Equal(1f, game.Get<UnityEngine.UI.Image>("armor").fillAmount);
            Assert.True(game.Active("carLock"));
            Assert.Equal("Need 1600 Experience Points", game.Text("carLockText"));
            game.Do("click GarageButtons ScrollCars 1");
            Assert.True(game.Active("Car0"));
            Assert.False(game.Find("carLock").activeSelf);
        }
    }
}
