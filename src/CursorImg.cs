/*
 * Swaps the cursor texture every frame based on whether the left button was held on the previous
 * frame, so the click cursor appears one frame after the press. Start first restores the system
 * default cursor.
 */
using UnityEngine;

#pragma warning disable 649
public class CursorImg : MonoBehaviour
{
    public Texture2D myCursor;
    public Texture2D myClickCursor;

    bool cursorState;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    // Update is called once per frame
    void Update()
    {
        if (!cursorState)
        {
            Cursor.SetCursor(myCursor, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(myClickCursor, Vector2.zero, CursorMode.Auto);
        }
        if (Input.GetMouseButton(0))
        {
            cursorState = true;
        }
        else
        {
            cursorState = false;
        }
    }
}
