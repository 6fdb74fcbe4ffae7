using UnityEngine;

public class PlayerHaveItem: MonoBehaviour
{
    /// <summary>
    /// The key item this character carries.
    /// </summary>
    public KeyItem haveItem;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
