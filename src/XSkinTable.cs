/*
 * Plain skin fields: ID, type, path, name and description, with no logic.
 */
using UnityEngine;

public class XSkinTable {
    public int id;
    public int type;
    public string path;
    public string name;
    public string describe;
  
}
