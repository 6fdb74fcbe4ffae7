/*
 * Holds a single public int ID and nothing else.
 */
using UnityEngine;

public class XPictureFrameItems{
    public int id;
}
