/*
 * Plays whole games through the example scene, one xUnit scenario per test: a piece spawning and
 * landing, moving and turning by keys and by on-screen button flags, stepping and dropping,
 * clearing rows with score and line counts, levels that speed the fall, and a blocked spawn that
 * ends the game and saves scores. Each test reloads the scene and then moves time only with
 * Engine.Frame, so every position checked follows from the seconds passed and the keys given.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void AGameStartsAndAPieceLands()
    {
        Scene.Load();
        Engine.Frame(0.1f);
        var piece = Play.Piece;
        var next = SpawningGameObject.instance.go;
        Assert.Equal(new Vector3(6, 21), piece.transform.position);
        Assert.False(next.activeSelf);
        Assert.Same(next.GetComponent<GameObjectController>().displayImg, UIManager.instance.predictImage.sprite);

        // By now 0.5 s have passed, the scene's timeMove, so the piece is one row down; another
        // 0.4 s, 0.9 s in all, is short of a second step.
        Engine.Frame(0.4f);
        Assert.Equal(20, piece.transform.position.y);
        Engine.Frame(0.4f);
        Assert.Equal(20, piece.transform.position.y);

        Play.Land(piece);
        var blocks = piece.transform.Cast<Transform>().ToList();
        Assert.Equal(0, blocks.Min(t => Grid.RoundVector(t.position).y));
        Assert.All(blocks, t => Assert.Same(t, Grid.grid[(int)Grid.RoundVector(t.position).x, (int)Grid.RoundVector(t.position).y]));
        Engine.Frame(0.1f);
        Assert.Same(next, Play.Piece.gameObject);
        Assert.NotSame(next, SpawningGameObject.instance.go);
        Assert.Same(SpawningGameObject.instance.go.GetComponent<GameObjectController>().displayImg, UIManager.instance.predictImage.sprite);
    }

    [Fact]
    public void KeysAndButtonsMoveThePieceUntilAWallOrBlockStopsIt()
    {
        var piece = Play.Start("I");
        Engine.Frame(0.1f, KeyCode.LeftArrow);
        Assert.Equal(5, piece.transform.position.x);
        // A button flag gives a single step and is then cleared: two frames move the piece only
        // from 5 to 6.
        UIManager.instance.pressRight = true;
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        Assert.Equal(6, piece.transform.position.x);
        Assert.False(UIManager.instance.pressRight);
        UIManager.instance.pressLeft = true;
        Engine.Frame(0.1f);
        Engine.Frame(0.1f, KeyCode.RightArrow);
        Assert.Equal(6, piece.transform.position.x);

        for (int i = 0; i < 8; i++) Engine.Frame(0.1f, KeyCode.LeftArrow);
        Assert.Equal(0, piece.transform.position.x);
        var settled = new GameObject("settled");
        for (int y = 0; y < Grid.height; y++) Grid.grid[1, y] = settled.transform;
        Engine.Frame(0.1f, KeyCode.RightArrow);
        Assert.Equal(0, piece.transform.position.x);
    }

    [Fact]
    public void UpOrTheButtonTurnsThePieceClockwiseUnlessItCollides()
    {
        var piece = Play.Start("I");
        // At spawn the bar stands upright, from one below to two above the pivot, which the first
        // half-second has taken from row 21 to 20.
        Assert.Equal("6,19 6,20 6,21 6,22", Play.Cells(piece));
        Engine.Frame(0.1f, KeyCode.UpArrow);
        Assert.Equal("5,20 6,20 7,20 8,20", Play.Cells(piece));
        UIManager.instance.pressRotate = true;
        Engine.Frame(0.1f);
        Assert.Equal("6,21 6,20 6,19 6,18", Play.Cells(piece));
        Assert.False(UIManager.instance.pressRotate);

        var settled = new GameObject("settled");
        for (int y = 0; y < Grid.height; y++) Grid.grid[4, y] = settled.transform;
        // Turning again would lay the bar across 7,20 to 4,20. Column 4 is full, so the turn is
        // refused.
        Engine.Frame(0.1f, KeyCode.UpArrow);
        Assert.Equal("6,21 6,20 6,19 6,18", Play.Cells(piece));

        var square = Play.Start("O");
        string cells = Play.Cells(square);
        UIManager.instance.pressRotate = true;
        Engine.Frame(0.1f);
        Assert.Equal(cells, Play.Cells(square));
        Assert.False(UIManager.instance.pressRotate);
    }

    [Fact]
    public void DownStepsTheDropButtonKeepsFallingAndLandingHandsOver()
    {
        var piece = Play.Start("I");
        Engine.Frame(0.1f, KeyCode.DownArrow);
        Assert.Equal(19, piece.transform.position.y);
        UIManager.instance.pressDown = true;
        Engine.Frame(0.1f);
        // The button's step, then the gravity step that its zeroed timer lets through.
        Assert.Equal(17, piece.transform.position.y);
        Assert.False(UIManager.instance.pressDown);
        Engine.Frame(0.1f);
        Assert.Equal(17, piece.transform.position.y);

        var next = SpawningGameObject.instance.go;
        for (int i = 0; piece.enabled && i < 30; i++) Engine.Frame(0.1f, KeyCode.DownArrow);
        // Upright, the bar's lowest block is one below the pivot, so resting on the floor puts the
        // pivot at 1.
        Assert.Equal(1, piece.transform.position.y);
        Engine.Frame(0.1f);
        Assert.Same(next, Play.Piece.gameObject);

        // A drop that lands and clears a row leaves the rest of the piece on the row it moved to.
        var tee = Play.Start("T");
        for (int i = 0; i < 3; i++) Engine.Frame(0.1f, KeyCode.UpArrow);
        Play.Fill(1, 6);
        for (int i = 0; tee.transform.position.y > 2 && i < 30; i++) Engine.Frame(0.1f, KeyCode.DownArrow);
        UIManager.instance.pressDown = true;
        Engine.Frame(0.1f);
        // The bar's first three blocks lie mirrored at 7, 6 and 5, so the T is turned half round.
        // Its stem, the fourth block, went with the cleared row 1, and the bar came down onto that
        // row.
        Assert.Equal("7,1 6,1 5,1", Play.Cells(tee));
    }

    [Fact]
    public void FullRowsClearTheRowsAboveDropAndTheStreakScores()
    {
        var piece = Play.Start("I");
        Play.Fill(0, 6);
        Play.Fill(1, 6);
        Play.Fill(2, Enumerable.Range(1, 12).ToArray());
        var above = Grid.grid[0, 2];
        Play.Land(piece);

        // The bar filled column 6 of rows 0 and 1, which clear; its upper two blocks, at rows 2
        // and 3, drop by two to rows 0 and 1.
        Assert.Equal("6,0 6,1", Play.Cells(piece));
        Assert.Same(above, Grid.grid[0, 0]);
        Assert.Equal(new Vector3(0, 0), above.position);
        Assert.Equal(26, Engine.objects.Count(o => o.name == "part(Clone)"));
        Assert.Equal("5", UIManager.instance.scoreText.text);
        Assert.Equal("2", UIManager.instance.lineText.text);
        Engine.Frame(0.4f);
        Assert.Equal(0, Engine.objects.Count(o => o.name == "part(Clone)"));

        Engine.Frame(2f);
        ScoreManager.instance.IncrementScore();
        Assert.Equal(7, ScoreManager.instance.score);
    }

    [Fact]
    public void TenPointsRaiseTheLevelAndPiecesFallFaster()
    {
        var piece = Play.Start("I");
        ScoreManager.instance.score = 8;
        Play.Fill(0, 6);
        // From 8, clearing one row lifts the score to at least 10, so CheckLevel moves to level 2
        // and timeMove becomes 0.5 × 0.8 = 0.4, which lets the next piece step within 0.45 s.
        Play.Land(piece);
        Assert.Equal("2", UIManager.instance.levelText.text);
        Assert.Equal(0.4f, UIManager.instance.timeMove);

        Engine.Frame(0.1f);
        var next = Play.Piece;
        float y = next.transform.position.y;
        Engine.Frame(0.45f);
        Assert.Equal(y - 1, next.transform.position.y);
    }

    [Fact]
    public void ABlockedSpawnEndsTheGameAndKeepsTheHighScore()
    {
        var piece = Play.Start("I");
        PlayerPrefs.DeleteAll();
        ScoreManager.instance.score = 7;
        var settled = new GameObject("settled");
        for (int y = 0; y < 18; y++) Grid.grid[6, y] = settled.transform;
        // Column 6 is full to row 17, so the bar lands on rows 18 to 21 with its pivot at 19. The
        // next bar, spawned at pivot 21, would need rows 20 to 23, which are taken.
        Play.Land(piece);
        Engine.Frame(0.1f);
        Assert.False(UIManager.instance.isInGame);
        Assert.Equal(7, PlayerPrefs.GetInt("Score"));
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
        var stuck = Play.Piece;
        string cells = Play.Cells(stuck);
        Engine.Frame(0.5f, KeyCode.LeftArrow);
        Assert.Equal(cells, Play.Cells(stuck));

        ScoreManager.instance.score = 3;
        // A lower score replaces Score but not HighScore; only a higher one raises it.
        UIManager.instance.GameOver();
        Assert.Equal(3, PlayerPrefs.GetInt("Score"));
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
        ScoreManager.instance.score = 9;
        UIManager.instance.GameOver();
        Assert.Equal(9, PlayerPrefs.GetInt("HighScore"));
    }
}
