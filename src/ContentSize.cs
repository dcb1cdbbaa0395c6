/*
 * Size of one row in the item lists (Wearpon, Ring, Ammo): the content panel's width and a row's
 * height, in UI units.
 */
public static class ContentSize
{
    public static float contentWidth = 600f;
    public static float contentHeight = 100f;
}
