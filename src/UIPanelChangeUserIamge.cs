/*
 * Declares an empty UIPanel subclass with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelChangeUserIamge : UIPanel {


}
