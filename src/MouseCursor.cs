/*
 * Shows cursorTexture while the pointer is over this object's collider and restores the default
 * cursor on exit; hotSpot is the click point in texture pixels.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour
{
    public Texture2D cursorTexture;
    public Vector2 hotSpot = new Vector2(32, 32);
    public CursorMode cursorMode;
    
    void OnMouseEnter()
    {
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }


    void OnMouseExit()
    {
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
