/*
 * Rebuilds the game's scene in code: after clearing the engine it makes the spawner with one
 * inactive template per piece, the UI manager with its labels and preview image, the score, music
 * and share controllers, and a cell with a collider on each grid square. Components go on active
 * objects, so each Awake runs inside Load, before the fields set after it. Start waits for the
 * first Engine.Frame, and by then every field is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's Unity scene holds, as the host would load them.
/// </summary>
public static class Scene
{
    // Each piece's blocks, as x, y pairs around its pivot.
    static readonly (string name, int[] blocks)[] pieces =
    {
        ("I", new[] { -1, 0, 0, 0, 1, 0, 2, 0 }),
        ("O", new[] { 0, 0, 1, 0, 0, 1, 1, 1 }),
        ("T", new[] { -1, 0, 0, 0, 1, 0, 0, 1 }),
        ("S", new[] { -1, 0, 0, 0, 0, 1, 1, 1 }),
        ("Z", new[] { -1, 1, 0, 1, 0, 0, 1, 0 }),
        ("J", new[] { -1, 1, -1, 0, 0, 0, 1, 0 }),
        ("L", new[] { -1, 0, 0, 0, 1, 0, 1, 1 }),
    };

    public static void Load()
    {
        // Clearing first drops the previous scene's objects, coroutines, trigger pairs and clock,
        // so Load can be called again for each test.
        Engine.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();
        var part = new GameObject("part");

        var spawner = new GameObject("spawner");
        // New pieces appear with their pivot here; the tests expect a first piece at (6, 21).
        spawner.transform.position = new Vector3(6, 21);
        var spawning = spawner.AddComponent<SpawningGameObject>();
        spawning.sizeCube = 1;
        spawning._part = part;
        spawning._object = pieces.Select(p => Piece(p.name, p.blocks, part)).ToArray();

        var ui = new GameObject("UI").AddComponent<UIManager>();
        ui.timeMove = 0.5f;
        ui.scoreText = Label("0");
        ui.levelText = Label("1");
        ui.lineText = Label("0");
        ui.predictImage = new GameObject("predict").AddComponent<Image>();

        new GameObject("score").AddComponent<ScoreManager>();
        var music = new GameObject("music").AddComponent<MusicController>();
        music.isAllowToPlay = true;
        music._moveDown = new AudioClip { name = "move" };
        music._rotate = new AudioClip { name = "rotate" };
        music._destroy = new AudioClip { name = "destroy" };
        new GameObject("facebook").AddComponent<m_FBController>();

        // Each cell sits on whole coordinates with a unit collider. A block on the same square
        // overlaps it, but a block one row away, a full 1 apart, does not, since overlap needs a
        // gap under 1.
        for (int x = 0; x < Grid.width; x++)
        {
            for (int y = 0; y < Grid.height; y++)
            {
                var cell = new GameObject("cell");
                cell.transform.position = new Vector3(x, y);
                cell.AddComponent<CellController>();
                cell.AddComponent<Collider2D>();
            }
        }
    }

    // An inactive template, as a prefab is.
    static GameObject Piece(string name, int[] blocks, GameObject part)
    {
        var piece = new GameObject(name);
        // Deactivated before its controller is added, so the template's Awake never runs;
        // Instantiate keeps the inactive flag, so clones stay asleep until they are activated.
        piece.SetActive(false);
        var controller = piece.AddComponent<GameObjectController>();
        controller.displayImg = new Sprite { name = name };
        controller._part = part;
        controller.allowRotate = name != "O";
        for (int i = 0; i < blocks.Length; i += 2)
        {
            var block = new GameObject("block") { tag = "Block" };
            block.AddComponent<Collider2D>();
            block.transform.SetParent(piece.transform);
            // Set after parenting, so the pair becomes the block's offset from the pivot and turns
            // with the piece.
            block.transform.localPosition = new Vector3(blocks[i], blocks[i + 1]);
        }
        return piece;
    }

    static Text Label(string text)
    {
        var label = new GameObject("text").AddComponent<Text>();
        label.text = text;
        return label;
    }
}
