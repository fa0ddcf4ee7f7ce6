/*
 * Checks the scene's side parts: cells that mark which grid squares blocks cover, sounds for
 * moves, turns and clears, and the share controller's start-up and pause. Sounds and share calls
 * are observed by redirecting Console output to a writer, since both are reported there.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class PartsTests
{
    /// <summary>
    /// Single throws unless exactly one cell stands on the whole-number position (x, y).
    /// </summary>
    static CellController Cell(int x, int y) => Engine.objects
        .Single(o => o.name == "cell" && o.transform.position.Equals(new Vector3(x, y))).GetComponent<CellController>();

    [Fact]
    public void ACellIsFilledWhileABlockCoversIt()
    {
        var piece = Play.Start("I");
        // After the first half-second the upright bar covers 6,19 to 6,22, so 6,18 stays empty
        // until the next row step.
        Assert.False(Cell(6, 19).isNull);
        Assert.True(Cell(6, 18).isNull);
        Engine.Frame(0.5f);
        Assert.False(Cell(6, 18).isNull);
        Assert.True(Cell(6, 22).isNull);

        new GameObject("untagged").AddComponent<Collider2D>().transform.position = new Vector3(0, 10);
        Play.Fill(0, 6);
        Engine.Frame(0.1f);
        // An overlapping collider without the Block tag leaves its cell empty.
        Assert.True(Cell(0, 10).isNull);
        Assert.False(Cell(0, 0).isNull);
        Play.Land(piece);
        Engine.Frame(0.1f);
        Assert.True(Cell(0, 0).isNull);
    }

    [Fact]
    public void MovesTurnsAndClearsPlayTheirSoundsWhenAllowed()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        Play.Start("I");
        Engine.Frame(0.1f, KeyCode.LeftArrow);
        Engine.Frame(0.1f, KeyCode.UpArrow);
        Play.Fill(0);
        Grid.DeleteFullRow();
        string[] Sounds() => log.ToString().Split('\n').Where(l => l.StartsWith("sound: ")).ToArray();
        Assert.Equal(new[] { "sound: move", "sound: rotate", "sound: rotate", "sound: destroy" }, Sounds());

        // With sound off, the later fall, move and clear add nothing to the four lines already
        // logged.
        MusicController.instance.isAllowToPlay = false;
        Engine.Frame(0.5f);
        Engine.Frame(0.1f, KeyCode.RightArrow);
        Play.Fill(0);
        Grid.DeleteFullRow();
        Assert.Equal(4, Sounds().Length);
    }

    class ShareLog : StringWriter
    {
        public float scaleWhileShared = -1;

        public override void WriteLine(string value)
        {
            // Records the time scale at the moment the share line is written, while the dialog is
            // open.
            if (value.StartsWith("share:")) scaleWhileShared = Time.timeScale;
            base.WriteLine(value);
        }
    }

    [Fact]
    public void FacebookStartsOnceAndSharingPausesTheGameUntilTheDialogCloses()
    {
        bool wasInitialized = FB.IsInitialized;
        var log = new ShareLog();
        System.Console.SetOut(log);
        var piece = Play.Start("I");
        var second = new GameObject("facebook").AddComponent<m_FBController>();
        Engine.Frame(0.1f);
        // The second controller is destroyed within its first frame, so it compares equal to null.
        Assert.True(second == null);
        Assert.True(FB.IsInitialized);
        // FB stays initialised across tests in one run, so Init is logged only if no earlier test
        // started it.
        Assert.Equal(wasInitialized ? 0 : 1, log.ToString().Split('\n').Count(l => l.StartsWith("FB.Init")));
        Assert.Contains("FB.ActivateApp", log.ToString());

        ScoreManager.instance.score = 4;
        m_FBController.instance.ShareFB();
        Assert.Equal(0, log.scaleWhileShared);
        Assert.Contains("share: https://play.google.com/store/apps/details?id=com.example.brickgameclassic I scored 4 on ", log.ToString());
        Assert.Contains("Enjoy your game. https://i.imgur.com/WS3wpqI.png", log.ToString());
        Assert.Equal(1, Time.timeScale);
        float y = piece.transform.position.y;
        Engine.Frame(0.5f);
        Assert.Equal(y - 1, piece.transform.position.y);
    }
}
