/*
 * Tracks whether a Block-tagged collider overlaps this trigger cell: entering clears isNull,
 * leaving sets it true again; the first instance to wake becomes the static instance.
 */
using UnityEngine;

public class CellController : MonoBehaviour
{
    public static CellController instance;
    public bool isNull = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Block"))
        {
            isNull = false;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Block"))
        {
            isNull = true;
        }
    }
}
