/*
 * Share fields whose strings start empty rather than null, with istrue starting at -1.
 */
using UnityEngine;

public class XGameShareVo{
    public string text = string.Empty;
    public string picUrl = string.Empty;
    public string gameDown = string.Empty;
    public int istrue = -1;
}
