using UnityEngine;
using DravaToJiFen;

public class XPictureFrameItems{
    public int id;
}
