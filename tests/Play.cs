using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene frame by frame.</summary>
static class Play
{
    /// <summary>Loads the scene with only the named piece to spawn, and runs the first frame.</summary>
    public static GameObjectController Start(string piece)
    {
        Scene.Load();
        var spawner = SpawningGameObject.instance;
        spawner._object = spawner._object.Where(p => p.name == piece).ToArray();
        Engine.Frame(0.5f);
        return Piece;
    }

    /// <summary>The piece that moves now.</summary>
    public static GameObjectController Piece => Engine.objects.Select(o => o.GetComponent<GameObjectController>())
        .Single(c => c != null && c.enabled && c.gameObject.activeSelf);

    /// <summary>The grid cells of the piece's blocks, as "x,y" in order.</summary>
    public static string Cells(Component piece) => string.Join(" ",
        piece.transform.Cast<Transform>().Select(t => Grid.RoundVector(t.position)).Select(v => $"{v.x},{v.y}"));

    /// <summary>Settles blocks on row y, all but the gaps, as landed pieces leave them.</summary>
    public static void Fill(int y, params int[] gaps)
    {
        foreach (int x in Enumerable.Range(0, Grid.width).Except(gaps))
        {
            var block = new GameObject("block") { tag = "Block" };
            block.AddComponent<Collider2D>();
            block.transform.position = new Vector3(x, y);
            Grid.grid[x, y] = block.transform;
        }
    }

    public static void Land(GameObjectController piece)
    {
        for (int i = 0; piece.enabled && i < 100; i++) Engine.Frame(0.5f);
    }
}
