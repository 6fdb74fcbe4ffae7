/*
 * Makes a one-way channel brick: a trigger zone checks each entering rigid body against the chosen
 * direction and decides whether it may pass the solid box, and the exit events undo that choice.
 * SimplexChannel looks up the child colliders and registers the handlers, and both Init and
 * OnDragCreate call it. UpdateParameter passes the "choice_bricktype" value to StopDirection,
 * which stores the direction the enter handler reads and turns the icon. The savedLayers map is
 * shared: the enter handler records a body's layer before changing it, and the restore handler
 * puts it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimplexChannelSripts : SceneItemBase {
	// 触发器
	SceneItemCollider simplexChannelTrigger;
	SceneItemCollider simplexChannelCollison;
	Collider2D channelCollider;

	int directionNumber;
	Transform imageIcon;
    /// <summary>
    /// Holds each passing body's layer from trigger enter until exit, one entry per body, so a body
    /// has to leave before it can be recorded again.
    /// </summary>
    Dictionary<GameObject, int> savedLayers = new Dictionary<GameObject, int>();
    Dictionary<GameObject, int> simplexChannelDictionary = new Dictionary<GameObject, int>();

    protected override void Init () {
		base.Init ();
		SimplexChannel ();
	}

	public override bool OnDragCreate () {
		base.OnDragCreate ();

		SimplexChannel ();
		return true;
	}

	public void SimplexChannel(){
		// The icon is the parent of both colliders found below, so turning it in StopDirection
		// turns the trigger and the solid box with it.
		imageIcon = transform.Find ("simplexChannelCollison").transform;
		simplexChannelTrigger =transform.Find("simplexChannelCollison/simplexChannelTrigger").GetComponent<SceneItemCollider>();
		simplexChannelCollison = transform.Find("simplexChannelCollison/SimplexChannelCollison").GetComponent<SceneItemCollider>();
		channelCollider = simplexChannelCollison.transform.GetComponent<Collider2D>();

        TriggerSimplexChannel ();
		CollisonSimplexChannel ();
	}

    void TriggerSimplexChannel()
    {
		simplexChannelTrigger.SetTriggerEnterEvent(a =>
        {
			// A body with no Rigidbody2D on itself or its children is ignored.
			if ((a.GetComponentInChildren<Rigidbody2D>() != null))
            {
				Vector2 velocity = a.GetComponentInChildren<Rigidbody2D>().velocity;

                switch (directionNumber)
                 {
					case 0:
						// Direction 0 blocks only a body that is more than 0.1 above the centre
						// and not rising at 0.05 or faster; any other body is moved to layer 13
						// and the solid box to layer 10.
						if (velocity.y < 0.05f && a.transform.position.y > transform.position.y+0.1f)
						{
							return;
						}
                        // The body's layer is kept until it leaves the zone, which restores and removes it.
                        savedLayers.Add(a.gameObject, a.layer);
                        a.layer = 13;
                        simplexChannelCollison.gameObject.layer = 10;
						break;
					case 1:
					// Direction 1 is the mirror of case 0: a body below centre plus 0.1 that rises
					// faster than 0.05 is blocked.
					if (velocity.y > 0.05f && a.transform.position.y < transform.position.y + 0.1f)
						{
							return;
						}
						savedLayers.Add(a.gameObject, a.layer);
                        a.layer = 13;
                        simplexChannelCollison.gameObject.layer = 10;
                        break;
					case 2:
						// Direction 2 passes only bodies moving toward negative x; a body standing
						// still or moving right is blocked.
						if (velocity.x >= 0)
						{
							return;
						}
                        savedLayers.Add(a.gameObject,a.layer);
                        a.layer = 13;
                        simplexChannelCollison.gameObject.layer = 10;
                        break;
					case 3:
						// Direction 3 passes only bodies moving toward positive x.
						if (velocity.x <= 0)
						{
							return;
						}
                        savedLayers.Add(a.gameObject, a.layer);
                        a.layer = 13;
                        simplexChannelCollison.gameObject.layer = 10;
                        break;
                }
			}
		});
    }

	void CollisonSimplexChannel(){
		System.Action<GameObject> restore = (a) =>
        {
			// Because of the key check, one body can trip both exit events without error; only the
			// first exit finds a saved layer.
			if (savedLayers.ContainsKey(a))
            {
				a.layer = savedLayers[a];
				savedLayers.Remove(a);
			}
		};
		simplexChannelCollison.SetCollisonExitEvent(restore);
		// A passing body never touches the solid box it passes, so leaving the zone restores it too.
		simplexChannelTrigger.SetTriggerExitEvent(restore);
	}

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);

		var brickTypeValue=values.Find(v1 => v1.tag == "choice_bricktype");
		if(brickTypeValue!=null){
			// int.Parse throws on a value that is not a whole number.
			StopDirection (int.Parse(brickTypeValue.value));
		}
    }

	void StopDirection(int direction){
        directionNumber = direction;
		// Maps direction to icon angle: 0 to 0°, 1 to 180°, 2 to 90°, 3 to 270°. A value outside
		// 0–3 is still stored but leaves the icon unchanged, and the enter switch then matches no
		// case, so no body is let through.
		switch(direction){
			case 0:
				imageIcon.localEulerAngles = new Vector3 (0,0,0);
				break;
			case 1:
				imageIcon.localEulerAngles = new Vector3 (0,0,180);
			break;
			case 2:
				imageIcon.localEulerAngles = new Vector3 (0,0,90);
			break;
			case 3:
				imageIcon.localEulerAngles = new Vector3 (0,0,270);
			break;
		}
	}

	public override void HoldOn()
    {
		base.HoldOn();
	}

	public override void HoldOff ()
	{
		base.HoldOff ();
	}
}
