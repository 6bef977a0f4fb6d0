using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void ReadScoreWithNothingSavedKeepsTheDefaults()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        File.Delete(PlayerPrefs.path);
        Global.ReadScore();
        Assert.Equal("No Name", Global.NikName);
        Assert.Equal("NO COUNTRY", Global.Country);
        Assert.Equal(string.Empty, Global.UID);
        Assert.Equal(50, Global.Balance);
    }
}
