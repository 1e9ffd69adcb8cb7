/*
 * Keeps one cursor object alive across scenes. Each frame it shows the pressed texture while the
 * left mouse button is held and the default texture otherwise.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
    /// <summary>
    /// The pixel offset inside the cursor texture that acts as the click point.
    /// </summary>
    private Vector2 hotSpot = new Vector2(30, 25);

    public Texture2D DefaultCursor;
    public Texture2D PressedCursor;

    readonly CursorMode cursorMode = CursorMode.Auto;

    #region Singleton

    public static CursorController Instance { get; private set; }
    #endregion
    private void Awake()
    {
        // The first instance persists across scene loads, and any later copy destroys itself.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Cursor.SetCursor(PressedCursor, hotSpot, cursorMode);
        }
        else
        {
            Cursor.SetCursor(DefaultCursor, hotSpot, cursorMode);
        }
    }
}
