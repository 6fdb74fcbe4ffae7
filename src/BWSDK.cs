using UnityEngine;

/// <summary>
/// Has no behaviour; only its empty Unity lifecycle methods.
/// </summary>
public class BWSDK : MonoBehaviour {

	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
