/*
 * Checks that game data is written to the prefs config file and reads back from it, that a profile
 * argument picks the save file, that Md5 gives a lowercase hex digest, and that array and bool
 * reads fall back to defaults only for missing keys. Stored reads the file straight from disk into
 * a separate data object, and other test classes use it to check what was saved.
 */
using System.Reflection;
using Godot;
using Xunit;
using ZG;

namespace Game.Tests;

[Collection("engine")]
public class SaveDataTests
{
    [Fact]
    public void SerializedGameDataLandsInThePrefsFileAndReadsBack()
    {
        Engine.Boot("res://src/SceneShot.cs", "--shots=1");
        var data = LanraRaGameData.GetInstance();
        data.SetInt("EXP_Level", 7);
        // The quotes check that escaping survives the round trip.
        data.SetString("Name", "a \"quoted\" name");
        PlayerPrefsX.SetIntArray("Stars", new[] { 1, 0, 2 });
        // A bool is stored as the int 1.
        PlayerPrefsX.SetBool("IS_CV_MUTE", true);
        data.Serialize();

        var stored = Stored();
        Assert.Equal(7, stored.GetInt("EXP_Level"));
        Assert.Equal("a \"quoted\" name", stored.GetString("Name"));
        Assert.Equal("1,0,2", stored.GetString("Stars"));
        Assert.Equal(1, stored.GetInt("IS_CV_MUTE"));
    }

    /// <summary>What another process finds on disk, read through the engine's own file format.</summary>
    internal static LanraRaGameData Stored()
    {
        var cfg = new ConfigFile();
        // The load must succeed, so Serialize must already have written the file.
        Assert.Equal(Error.Ok, cfg.Load(Engine.UserFile("playerprefs.cfg")));
        // A separate instance keeps the check off the in-memory singleton.
        var stored = LanraRaGameData.CreateIndepedentOne();
        stored.DeserializeFromString((string)cfg.GetValue("prefs", LanraRaGameData.PLAYERPREFS_KEY));
        return stored;
    }

    [Theory]
    [InlineData("--profile=alice", "user://playerprefs_alice.cfg")]
    [InlineData("--profile=../evil", "user://playerprefs.cfg")]
    [InlineData("--other", "user://playerprefs.cfg")]
    public void TheProfileArgumentPicksTheSaveFile(string arg, string expected)
    {
        Engine.Boot("res://src/SceneShot.cs", arg);
        // ProfilePath is private and static, so it is reached through reflection.
        var profilePath = typeof(ZG.PlayerPrefs).GetMethod("ProfilePath", BindingFlags.NonPublic | BindingFlags.Static)!;
        Assert.Equal(expected, profilePath.Invoke(null, null));
    }

    [Fact]
    public void Md5IsTheLowercaseHexDigest()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncryptedPlayerPrefs.Md5("abc"));
        // A null input still gives a digest rather than throwing.
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", EncryptedPlayerPrefs.Md5(null));
    }

    [Fact]
    public void IntArraysAndBoolsKeepTheirDefaultsOnlyWhenMissing()
    {
        var data = LanraRaGameData.GetInstance();
        data.RemoveKey("Grades");
        // A missing key gives the default array, 2 entries of 3, while a stored empty array stays
        // empty.
        Assert.Equal(new[] { 3, 3 }, PlayerPrefsX.GetIntArray("Grades", 3, 2));
        PlayerPrefsX.SetIntArray("Grades", new int[0]);
        Assert.Empty(PlayerPrefsX.GetIntArray("Grades", 3, 2));
        data.SetInt("Flag", 2);
        // A stored 2 reads as false instead of the default true; the default applies only once the
        // key is gone.
        Assert.False(PlayerPrefsX.GetBool("Flag", true));
        data.RemoveKey("Flag");
        Assert.True(PlayerPrefsX.GetBool("Flag", true));
    }
}
