using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void NewGameIsSavedAndTheNextStartLoadsIt()
    {
        Host.Start(null);
        Assert.True(File.Exists(SaveFile));

        GlobalObject.SetScore(0, 0, 9);
        GlobalObject.GainStamina(-4);
        GlobalObject.SaveGameData();
        Host.Start(null);

        Assert.Equal(9, GlobalObject.GetScore(0, 0));
        Assert.Equal(3, GlobalObject.gStamina);
        Assert.Empty(Engine.Errors);
    }
}
