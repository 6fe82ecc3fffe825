using UnityEngine;

public static class GameFunction
{
    public static void HideCursor()
    {
        Cursor.visible = false;
    }

    public static void DisplayCursor()
    {
        Cursor.visible = true;
    }

    /// <summary>
    /// Screen position to the 1920 x 1080 canvas' local position, centre 0, 0.
    /// </summary>
    public static Vector3 CurrPos(Vector3 mouse)
    {
        return new Vector3(mouse.x * 1920 / Screen.width - 960, mouse.y * 1080 / Screen.height - 540, 0);
    }
}
