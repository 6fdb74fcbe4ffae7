/*
 * Turns Unity's 2D collision and trigger callbacks into C# events that fire only for objects
 * tagged "Player", so other scripts can react to the player touching or overlapping this object
 * without handling physics themselves.
 */
using UnityEngine;

public class ItemCollider : MonoBehaviour {

    public delegate void OnItemColliderEnter(GameObject obj);
    /// <summary>
    /// Each event is null until something subscribes, so every callback checks for null before
    /// raising it.
    /// </summary>
    public event OnItemColliderEnter onColliderEnter;
    public delegate void OnColliderExit(GameObject obj);
    public event OnColliderExit onColliderExit;
    public delegate void OnItemTriggerEnter(GameObject obj);
    public event OnItemTriggerEnter onItemTriggerEnter;
    public delegate void OnItemTriggerExit(GameObject obj);
    public event OnItemTriggerExit onItemTriggerExit;
    public delegate void OnItemTriggerStay(GameObject obj);
    public event OnItemTriggerStay onItemTriggerStay;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D col) 
	{
		// The null check runs first, so the tag is never compared when no one is listening.
		if (onColliderEnter != null && col.gameObject.CompareTag("Player")) {
			onColliderEnter(col.gameObject);
		}
	}
	void OnCollisionExit2D(Collision2D col) 
	{
		if (onColliderExit != null && col.gameObject.CompareTag("Player")) {
			onColliderExit(col.gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D col) 
	{
		if (onItemTriggerEnter != null && col.gameObject.CompareTag("Player")) {
			onItemTriggerEnter(col.gameObject);
		}
	}
	void OnTriggerExit2D(Collider2D col) 
	{
		if (onItemTriggerExit != null && col.gameObject.CompareTag("Player")) {
			onItemTriggerExit(col.gameObject);
		}
	}
	/// <summary>
	/// Unity calls this on each physics step while the player stays inside the trigger, so handlers
	/// run repeatedly.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
		if (onItemTriggerStay != null && col.gameObject.CompareTag("Player")) {
			onItemTriggerStay(col.gameObject);
		}
	}
}
