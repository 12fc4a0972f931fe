/*
 * Writes a config file with two saved speed values, loads the plug-in once, and keeps the file it
 * writes back so the load can be checked. Each test then sets the plug-in's static config entries,
 * plays a level through StartLevel and Update, and reads the player's scale, speeds and damage
 * flag. The entries and the DataManager and EditorManager statics carry over between tests, so
 * each test sets every flag it relies on first.
 */
using System.IO;
using System.Linq;
using PAPlayerEditor20._8._1;
using UnityEngine;
using Xunit;
using static PAPlayerEditor20._8._1.PAModTemplateNewUpdate;

// Harmony patches and the settings are process-wide: the plug-in is loaded once, and the tests share one class.
public class PlayerEditorTests
{
    private static readonly string ConfigPath = Path.Combine("BepInEx", "config", "PrideNex.playereditor20.8.1.cfg");
    private static readonly string LoadedFile;

    static PlayerEditorTests()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
        // Boost Speed 500 lies above its range and is clamped to 300 when bound, while 42 is kept.
        File.WriteAllText(ConfigPath, "[Speed]\nNanos Speed = 42\nNanos Boost Speed = 500\n");
        new PAModTemplateNewUpdate().Load();
        LoadedFile = File.ReadAllText(ConfigPath);
    }

    private static Player StartLevel(bool editor, bool arcade, int difficulty)
    {
        // EditorManager.inst is cleared when not in the editor, since a value left by an earlier
        // test would make this level count as the editor.
        EditorManager.inst = editor ? new EditorManager() : null;
        DataManager.inst.Settings["IsArcade"] = arcade;
        DataManager.inst.Settings["ArcadeDifficulty"] = difficulty;
        var player = new Player();
        player.Start();
        return player;
    }

    [Fact]
    public void LoadKeepsSavedValuesClampedAndWritesTheMissingDefaults()
    {
        Assert.Contains("Nanos Speed = 42", LoadedFile);
        Assert.Contains("Nanos Boost Speed = 300", LoadedFile);
        Assert.Contains("Nanos Size = 1", LoadedFile);
        // Nine `key = value` lines are expected: the two saved keys plus the defaults of the other
        // bound entries, with no key written twice.
        Assert.Equal(9, LoadedFile.Split('\n').Count(line => line.Contains(" = ")));
    }

    [Fact]
    public void UpdateScalesRenderAndRbToTheClampedSize()
    {
        SZF.Value = 3f;
        Player player = StartLevel(false, false, 1);
        player.Update();
        Assert.Equal(new Vector3(3f, 3f, 3f), player.render.localScale);
        Assert.Equal(new Vector3(3f, 3f, 3f), player.rb.transform.localScale);
        SZF.Value = 10f;
        player.Update();
        // Size 10 is clamped to 7.8 when set, and the next Update applies it without a new Start.
        Assert.Equal(new Vector3(7.8f, 7.8f, 7.8f), player.rb.transform.localScale);
    }

    [Fact]
    public void HideZenModeNanoHidesOnlyInArcadeZenModeOutsideTheEditor()
    {
        BZM.Value = true;
        HEN.Value = false;
        Player zen = StartLevel(false, true, 0);
        zen.Update();
        // Hiding in arcade Zen Mode shows as a zero scale after Update. The three checks below
        // only run Start, for difficulty 1, a plain level and the editor, and each keeps scale 1.
        Assert.Equal(new Vector3(0f, 0f, 0f), zen.rb.transform.localScale);
        Assert.Equal(1f, StartLevel(false, true, 1).render.localScale.x);
        Assert.Equal(1f, StartLevel(false, false, 0).render.localScale.x);
        Assert.Equal(1f, StartLevel(true, true, 0).render.localScale.x);
    }

    [Fact]
    public void HideEditorNanoHidesAtStartAndMakesInvincibleOnUpdate()
    {
        HEN.Value = true;
        IEN.Value = false;
        Player player = StartLevel(true, false, 1);
        player.Update();
        Assert.Equal(new Vector3(0f, 0f, 0f), player.render.localScale);
        // Turning on editor hiding also turns the invincibility setting on, so the player stops
        // taking damage.
        Assert.True(IEN.Value);
        Assert.False(player.canTakeDamage);
    }

    [Fact]
    public void InvincibleEditorNanoActsOnlyInTheEditorWhenOn()
    {
        HEN.Value = false;
        IEN.Value = true;
        Player editor = StartLevel(true, false, 1);
        editor.Update();
        Assert.False(editor.canTakeDamage);
        Player level = StartLevel(false, false, 1);
        level.Update();
        Assert.True(level.canTakeDamage);
        IEN.Value = false;
        editor = StartLevel(true, false, 1);
        editor.Update();
        Assert.True(editor.canTakeDamage);
    }

    [Fact]
    public void SpeedAndTimeReachThePlayerClampedAndAreSaved()
    {
        IDLSPD.Value = 30f;
        BSTSPD.Value = 500f;
        BSTCLD.Value = 0.5f;
        MINBST.Value = 0.2f;
        MAXBST.Value = 11f;
        Player player = StartLevel(false, false, 1);
        player.Update();
        // 500 is clamped to 300 and 11 to 10; the values inside their ranges pass unchanged.
        Assert.Equal(new[] { 30f, 300f, 0.5f, 0.2f, 10f }, new[] { player.idleSpeed, player.boostSpeed, player.boostCooldown, player.minBoostTime, player.maxBoostTime });
        Assert.Contains("Nanos Boost Speed = 300", File.ReadAllText(ConfigPath));
    }
}
