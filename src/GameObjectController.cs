/*
 * Drives the active falling piece, whose child transforms are its blocks on the shared Grid. On
 * spawn it may trigger the spawner's preview and ends the game if it starts in an invalid spot.
 * Each frame it applies at most one input or timed fall. Every move is tried on the transform,
 * checked against Grid and either recorded with UpdateGrid or undone. When a downward move fails,
 * the piece stays, full rows are cleared, the spawner is signalled and this script disables
 * itself, leaving its blocks in the grid as settled cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectController : MonoBehaviour
{
    /// <summary>
    /// Only the first object to run Awake is stored; nothing here clears it, so later pieces do not
    /// replace it.
    /// </summary>
    public static GameObjectController instance;
    /// <summary>
    /// Time.time of the last downward step, compared with UIManager.timeMove; with timeMove 0.5 and
    /// lastFall 3.0, the piece drops once Time.time reaches 3.5.
    /// </summary>
    private float lastFall;

    public Sprite displayImg;
    public GameObject _part;

    public List<Color> colorList = new List<Color>();

    /// <summary>
    /// When false, rotate input is consumed but the piece does not turn.
    /// </summary>
    public bool allowRotate = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        AddColorToList();
       
        CheckInside();
        // A new piece that overlaps settled blocks or lies outside the border means the board is
        // full.
        if (!IsValidPosition())
        {
            UIManager.instance.GameOver();
        }
    }

    void Update()
    {
        PlayerController();
        // PlayerController can land the piece and disable this script earlier in the same frame,
        // so the timed fall must not run after that.
        if (this.enabled && IsValidPosition())
        {
            if (Time.time - lastFall >= UIManager.instance.timeMove)
            {
                transform.position += Vector3.down;
                if (IsValidPosition())
                {
                    // It s valid. Update grid.
                    MusicController.instance.PlayMoveDown(transform.position);
                    UpdateGrid();

                }
                else
                {
                    // It's not valid. revert.
                    transform.position += new Vector3(0, SpawningGameObject.instance.sizeCube);
                    // Rows are cleared while this piece's blocks are still recorded in the grid,
                    // so they count toward full rows; only then is the spawner signalled and this
                    // piece stopped.
                    Grid.DeleteFullRow();
                    ActiveScript();
                    this.enabled = false;
                }
                lastFall = Time.time;
            }
        }
    }

    /// <summary>
    /// Appends on every call; Color.gray and Color.grey are the same value, so one call adds nine
    /// entries but eight distinct colors.
    /// </summary>
    public void AddColorToList()
    {
        colorList.Add(Color.red);
        colorList.Add(Color.blue);
        colorList.Add(Color.cyan);
        colorList.Add(Color.green);
        colorList.Add(Color.gray);
        colorList.Add(Color.grey);
        colorList.Add(Color.magenta);
        colorList.Add(Color.white);
        colorList.Add(Color.yellow);
    }
    /// <summary>
    /// The else-if chain applies at most one action per frame, in the order left, right, rotate,
    /// down or timed fall, then the UI drop; each UI flag is reset once handled so one button press
    /// acts once.
    /// </summary>
    public void PlayerController()
    {
        if (UIManager.instance.isInGame)
        {
            // A piece at or above the spawner's height takes no input and no fall from this
            // method.
            if (transform.position.y < SpawningGameObject.instance.transform.position.y)
            {

                if (Input.GetKeyDown(KeyCode.LeftArrow) || UIManager.instance.pressLeft)
                {
                    transform.position += Vector3.left;

                    if (IsValidPosition())
                    {
                        MusicController.instance.PlayRotate(transform.position);
                        UpdateGrid();
                    }
                    else
                    {
                        // Undoes the move; the grid still holds the old cells because UpdateGrid
                        // was not called.
                        transform.position += new Vector3(SpawningGameObject.instance.sizeCube, 0);
                    }
                    UIManager.instance.pressLeft = false;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow) || UIManager.instance.pressRight)
                {
                    transform.position += Vector3.right;

                    if (IsValidPosition())
                    {
                        MusicController.instance.PlayRotate(transform.position);
                        UpdateGrid();
                    }
                    else
                    {
                        transform.position += new Vector3(-SpawningGameObject.instance.sizeCube, 0);
                    }
                    UIManager.instance.pressRight = false;
                }
                else if (Input.GetKeyDown(KeyCode.UpArrow) || UIManager.instance.pressRotate)
                {
                    if (allowRotate)
                    {
                        // Turns 90 degrees clockwise about the piece's pivot; the opposite
                        // rotation below restores it when the turn collides.
                        transform.Rotate(0, 0, -90);

                        if (IsValidPosition())
                        {
                            MusicController.instance.PlayRotate(transform.position);
                            UpdateGrid();
                        }
                        else
                        {
                            transform.Rotate(new Vector3(0, 0, 90));
                        }
                        UIManager.instance.pressRotate = false;
                    }
                    else
                    { UIManager.instance.pressRotate = false; }
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow) || Time.time - lastFall >= UIManager.instance.timeMove)
                {
                    transform.position += Vector3.down;
                    if (IsValidPosition())
                    {
                        // It s valid. Update grid.
                        MusicController.instance.PlayMoveDown(transform.position);
                        UpdateGrid();
                    }
                    else
                    {
                        // It's not valid. revert.
                        transform.position += new Vector3(0, SpawningGameObject.instance.sizeCube);
                        Grid.DeleteFullRow();
                        ActiveScript();
                        this.enabled = false;
                    }
                    lastFall = Time.time;

                    // Also consumes a pending UI drop press when the key or timer branch wins the
                    // same frame.
                    UIManager.instance.pressDown= false;
                }
                else if (UIManager.instance.pressDown)
                {
                    transform.position += new Vector3(0, -SpawningGameObject.instance.sizeCube);

                    if (IsValidPosition())
                    {
                        MusicController.instance.PlayRotate(transform.position);
                        UpdateGrid();
                    }
                    else
                    {
                        transform.position += new Vector3(0, SpawningGameObject.instance.sizeCube);
                        Grid.DeleteFullRow();
                        ActiveScript();
                        this.enabled = false;
                    }
                    // Resetting lastFall to zero makes the next timed check, in Update this frame
                    // or the next, fire at once, so the piece keeps dropping quickly.
                    lastFall = 0;
                    UIManager.instance.pressDown = false;
                }
            }
        }
    }
    /// <summary>
    /// Spawns one particle per child block, each at the piece's own position, and removes each
    /// after 0.4 seconds.
    /// </summary>
    public void DestroyParticle()
    {
        foreach (Transform childObject in transform)
        {
            GameObject newCube = Instantiate(_part, transform.position, Quaternion.identity);
            Destroy(newCube, 0.4f);
        }
    }

    /// <summary>
    /// Hands control back to the spawner once this piece has landed.
    /// </summary>
    public void ActiveScript()
    {
        SpawningGameObject.instance.scriptFlag = true;
        SpawningGameObject.instance.ActivatePreview();
    }
    
    /// <summary>
    /// Each child is rounded to a cell; a cell owned by this piece's own blocks still counts as
    /// free, so a move can overlap the piece's previous position. A child at (3.4, 0.6) checks cell
    /// (3, 1).
    /// </summary>
    public bool IsValidPosition()
    {
        foreach (Transform childObject in transform)
        {
            Vector2 v = Grid.RoundVector(childObject.position);

            if (!Grid.IsInsideBorder(v))
            {
                return false;
            }
            if (Grid.grid[(int)v.x, (int)v.y] != null && Grid.grid[(int)v.x, (int)v.y].parent != transform)
            {
                return false;
            }

        }

        return true;
    }

    public void CheckInside()
    {
        // Exact float equality: only a piece placed precisely at the spawner's height triggers the
        // preview.
        if (transform.position.y == SpawningGameObject.instance.transform.position.y)
        {
            SpawningGameObject.instance.isFlag = true;
            SpawningGameObject.instance.SpawnPreview();
        }
       
    }

    /// <summary>
    /// Clears every cell owned by this piece, then writes each child at its rounded cell; it is
    /// called only after IsValidPosition passed, so every index has passed the border check.
    /// </summary>
    void UpdateGrid()
    {
            for (int y = 0; y < Grid.height; y++)
        {
            for (int x = 0; x < Grid.width; x++)
            {
                if (Grid.grid[x, y] != null)
                {
                    if (Grid.grid[x, y].parent == transform)
                    {
                        Grid.grid[x, y] = null;
                        
                    }
                    
                }
            }
        }
        foreach (Transform childObject in transform)
        {
            Vector2 v = Grid.RoundVector(childObject.position);
            Grid.grid[(int)v.x, (int)v.y] = childObject;
        }

        
    }
}
