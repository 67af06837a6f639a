/*
 * Caches the screen center in pixels. Call UpdateLocations before reading Center; integer division
 * rounds odd sizes down, so a width of 1025 gives 512.
 */
using UnityEngine;

public static class ScreenLocation
{
    public static Vector2 Center;    
    
    public static void UpdateLocations()
    {
        Center = new Vector2(Screen.width / 2, Screen.height / 2);
    }
}
