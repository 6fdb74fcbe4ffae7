/*
 * Holds a button, a text label and an isGold flag that defaults to true for one entry.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIGoldDiamItem : MonoBehaviour
{

    public bool isGold=true;
    public Button btn;
    public Text text;




}
