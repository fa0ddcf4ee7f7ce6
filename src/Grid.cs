/*
 * Keeps a static 13 by 24 board whose cells hold settled or falling block transforms, indexed by
 * rounded world position, or null when empty. Pieces write their cells; DeleteFullRow scans from
 * the bottom, destroys full rows with particles, score and UI updates, and shifts everything above
 * down one row.
 */
using System.Collections;
using UnityEngine;

public class Grid
{
    public static Grid instance;
    public Grid() { }

    public static int count = 1;
    public static int width = 13;
    public static int height = 24;
    /// <summary>
    /// Sized once from width and height when the type initialises; changing those fields later does
    /// not resize it.
    /// </summary>
    public static Transform[,] grid = new Transform[width, height];

    public static Vector2 RoundVector(Vector2 v2)
    {
        return new Vector2(Mathf.Round(v2.x), Mathf.Round(v2.y));
    }

    public static bool IsInsideBorder(Vector2 pos)
    {
        // Only the left, right and bottom edges are checked.
        return ((int)pos.x >= 0 && (int)pos.x < width && (int)pos.y >= 0);
    }

    public static void DeleteRow(int y)
    {
        for (int x = 0; x < width; ++x)
        {
            Object.Destroy(grid[x, y].gameObject);
        }
        for (int x = 0; x < width; ++x)
        {
            SpawningGameObject.instance.InstantiateParticle(grid[x, y].position, grid[x, y].rotation);
            grid[x, y] = null;
        }
        // handle score
        ScoreManager.instance.IncrementScore();
        MusicController.instance.PlayDestroy(Camera.main.transform.position);
        UIManager.instance.ScoreText();

        UIManager.instance.CheckLevel();

        UIManager.instance.CountLine();

    }

    /// <summary>
    /// Moves row y into row y-1, so y must be at least 1.
    /// </summary>
    public static void DecreaseRow(int y)
    {
        for (int x = 0; x < width; ++x)
        {
            if (grid[x, y] != null)
            {
                // Move one towards bottom
                grid[x, y - 1] = grid[x, y];
                grid[x, y] = null;
                // Update block position
                grid[x, y - 1].position += new Vector3(0, -SpawningGameObject.instance.sizeCube, 0);
            }
        }
    }

    public static void DecreaseRowAbove(int y)
    {
        // Going upward, each row moves into the row just emptied below it.
        for (int i = y; i < height; ++i)
        {
            DecreaseRow(i);
        }
    }

    public static bool IsFullRow(int y)
    {
        for (int x = 0; x < width; ++x)
        {
            if (grid[x, y] == null)
                return false;
        }
        return true;
    }

    public static void DeleteFullRow()
    {
        for (int y = 0; y < height; ++y)
        {
            if (IsFullRow(y))
            {
                DeleteRow(y);
                DecreaseRowAbove(y + 1);
                // Rows above moved into this index, so it is checked again; if rows 0 and 1 are
                // full, row 1 drops to 0 and is deleted too.
                --y;
            }
        }
    }

   
    public static IEnumerator WaitForExplo(int y)
    {
        yield return new WaitForSeconds(1.0f);
    }
}
