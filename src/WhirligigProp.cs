/*
 * Builds and drives a wheel of planks that circle a central point on cords, and handles bodies
 * that land on a plank or pass through it. UpdateParameter and CordSize tear the planks down with
 * ClearProp and rebuild them with CreateProp, which also wires each plank's colliders through
 * SpinningMethod. The lists gameObjectsProp, plankTransform and lineRenderer stay index-aligned,
 * with one entry per plank. Update turns the planks while the item is neither held nor triggered;
 * HoldOn, SetPos and OnCreateEndAll redraw the cords between frames. Every plank's handlers share
 * triggerNumber and savedLayers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WhirligigProp : ReceiverItemBase
{
	GameObject centralPoint;
	List<GameObject> gameObjectsProp = new List<GameObject>();
	List<Transform> plankTransform = new List<Transform>();
	List<LineRenderer>lineRenderer=new List<LineRenderer>();

    Transform imageIcon;
    public Transform root;

	[SerializeField] Transform centralPointTransform;
	SceneItemCollider[] whirligigCollider;
	Collider2D[] whirligigBoxCollider2D;

	/// <summary>
	/// Degrees per second; the default of 30 makes a full turn in 12 seconds.
	/// </summary>
	float whirligigPropSpeed=30;
	int plankCount=1;
	/// <summary>
	/// Set from "choice_direction": -1 turns the wheel clockwise, 1 the other way.
	/// </summary>
	int whirligigPropDirection=-1;
	/// <summary>
	/// Distance, in local units, from the centre at which each holder is placed.
	/// </summary>
	int cordSize=2;
    /// <summary>
    /// At 0 a body can land on a plank. At 1, set when a riding body enters triggerCollider, the
    /// stay handler's landing branch is blocked until the trigger exit resets it.
    /// </summary>
    int triggerNumber;

	bool isRotate = false;

	/// <summary>
	/// Layers of bodies let through a plank from below, restored by the trigger exit.
	/// </summary>
	Dictionary<GameObject, int> savedLayers = new Dictionary<GameObject, int>();
	Vector3 plankSize=Vector3.one;

	void Update () {
		if (!isHold&&!isTrigger)
		{
			// Update needs the lists to hold at least plankCount entries, which CreateProp
			// provides.
			for (int i = 0; i < plankCount; i++)
			{
				// Orbiting the centre also tilts the holder; the local Rotate by the same angle
				// about the opposite axis cancels that tilt, so the planks stay level as they
				// circle.
				plankTransform[i].parent.RotateAround(centralPointTransform.position, -whirligigPropDirection * Vector3.back, whirligigPropSpeed * Time.deltaTime);
				plankTransform[i].parent.Rotate(-whirligigPropDirection * Vector3.forward,whirligigPropSpeed*Time.deltaTime);
				// Redraws the cord from the centre to the plank every frame.
				lineRenderer[i].SetPosition(0, centralPointTransform.position);
				lineRenderer[i].SetPosition(1, plankTransform[i].position);
			}
		}
	}
	protected override void Init ()
	{
		base.Init ();

	}

	/// <summary>
	/// Wires one plank: itemCollider is the plank's solid collider, and triggerCollider2D and
	/// triggerCollider are its second and third children. Entry is handled only for bodies with a
	/// Rigidbody2D on layer 11, 12 or CharacterClip.
	/// </summary>
	public void SpinningMethod(SceneItemCollider itemCollider,SceneItemCollider triggerCollider2D, SceneItemCollider triggerCollider)
	{
        triggerCollider2D.SetTriggerEnterEvent(a =>
        {
            if ((a.GetComponent<Rigidbody2D>() != null))
            {
                if (a.layer==11| a.layer == 12 | a.layer == (int)LayerType.CharacterClip)
                {
                    if(a.GetComponent<Rigidbody2D>().velocity.y <= 0.05f)
                    {
                        // A body more than 0.1 above the trigger that is not rising lands: the
                        // plank turns solid, both triggers stay triggers, and the body is parented
                        // under the plank's parent so it rides the orbit.
                        if (a.transform.position.y > triggerCollider2D.transform.position.y + 0.1f)
                        {
                            triggerNumber = 0;
                            itemCollider.IsTigger = false;
                            triggerCollider2D.IsTigger = true;
                            triggerCollider.IsTigger = true;
                            a.transform.SetParent(itemCollider.transform.parent);
                            return;
                        }
                     }
                    // A body below the plank instead has its layer saved and set to 13.
                    if (a.transform.position.y < itemCollider.transform.position.y)
                    {
                        savedLayers.Add(a.gameObject, a.layer);
                        a.layer = 13;
                    }
                }
            }
        });
        itemCollider.SetCollisonStayEvent(a =>
       {
            if ((a.GetComponent<Rigidbody2D>() != null))
            {
                if (a.layer == 11 | a.layer == 12 | a.layer == (int)LayerType.CharacterClip)
                {
                    Vector2 velocity = a.GetComponent<Rigidbody2D>().velocity;
                    // The stay event can land a body only while triggerNumber is 0.
                    if (triggerNumber == 0)
                    {
                        if (a.transform.position.y > itemCollider.transform.position.y + 0.1f)
                        {
                            itemCollider.IsTigger = false;
                            triggerCollider2D.IsTigger = true;
                            triggerCollider.IsTigger = true;
                            a.transform.SetParent(itemCollider.transform.parent);
                            return;
                        }
                    }
                    if (a.transform.position.y < itemCollider.transform.position.y)
                    {
                        savedLayers.Add(a.gameObject, a.layer);
                        a.layer = 13;
                    }

                   
                }
              
            }
        });
        // Leaving the solid plank moves the body back to the scene root.
        itemCollider.SetCollisonExitEvent(b => {
           if ((b.GetComponent<Rigidbody2D>() != null))
            {
                b.transform.SetParent(null);
            }
       });
        triggerCollider2D.SetTriggerExitEvent(b => {
           if ((b.GetComponent<Rigidbody2D>() != null))
            {
                b.transform.SetParent(null);
                if (savedLayers.ContainsKey(b))
                {
                    b.layer = savedLayers[b];
                    savedLayers.Remove(b);
                }
                // If the plank's parent now holds only the plank, no rider is left, so the plank
                // becomes a trigger again and landing is enabled again.
                if (itemCollider.transform.parent.childCount==1)
                {
                    itemCollider.IsTigger = true;
                    triggerNumber = 0;
                }
              
            }
           
        });
        triggerCollider.SetTriggerEnterEvent(c => {
            if ((c.GetComponent<Rigidbody2D>() != null))
            {
				Vector2 velocity = c.GetComponentInChildren<Rigidbody2D>().velocity;

                // Acts only while a rider is attached and the entering body is not rising: the
                // body is detached, the plank becomes a trigger, and triggerNumber 1 keeps the
                // stay handler from landing it again.
                if (itemCollider.transform.parent.childCount!=1&&velocity.y < 0.05f)
                {
                    triggerNumber = 1;
                    c.transform.SetParent(null);
                    itemCollider.IsTigger = true;
                }
            }
        });

    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
		// 偏移补正
		transform.position = new Vector3 (transform.position.x, transform.position.y, -1);
		
		base.UpdateParameter(values);

		// Planks are rebuilt whether or not "select_number" is present; only the count differs.
		var numberValue=values.Find(v1=>v1.tag=="select_number");
		if(numberValue!=null)
		{
			ClearProp();
			plankCount = int.Parse(numberValue.value);
			CreateProp();
		}
		else
		{
			ClearProp();
			CreateProp();
		}

		var speedValue=values.Find(v1=>v1.tag=="select_speed");

		if(speedValue!=null)
		{
			// Parsed as a whole number even though the field is a float, so "45" works and "45.5"
			// throws.
			whirligigPropSpeed =int.Parse(speedValue.value);
		}

		var directionValue=values.Find(v1=>v1.tag=="choice_direction");
		if(directionValue!=null)
		{
			whirligigPropDirection =int.Parse(directionValue.value);
		}

		var sizeValue=values.Find(v1=>v1.tag=="choice_size");
		if(sizeValue!=null)
		{
			// PlankSize only stores the scale; planks get it at the next CreateProp, such as the
			// one CordSize runs just after when "choice_long" is present.
			PlankSize(int.Parse(sizeValue.value));
		}

		var cordLengthValue=values.Find(v1=>v1.tag=="choice_long");
		if(cordLengthValue!=null)
		{
			CordSize(int.Parse(cordLengthValue.value));
		}
		
	}

	public void CreateProp()
	{

		// create plank
		centralPoint = AssetManager.Instance.LoadGameObject ("CentralPoint", "CentralPoint");
        for (int i = 0; i < plankCount; i++)
        {
			GameObject holder=Instantiate (centralPoint);
			holder.transform.SetParent (root);
			holder.transform.localPosition = Vector3.up * cordSize;
            LuaUIItem luaUIItem = holder.transform.GetComponent<LuaUIItem>();
            Transform plank = luaUIItem.GetItem("1").transform;
            plank.localScale = plankSize;
			plankTransform.Add (plank);
			lineRenderer.Add (plank.GetComponent<LineRenderer>());

			// Spreads the holders evenly: with 3 planks the angles are 120, 240 and 360 degrees.
			// With 0 planks the loop does not run, so there is no division by zero.
			holder.transform.RotateAround(transform.localPosition, Vector3.back, 360f / plankCount * (i + 1));

            // 碰撞器
            SpinningMethod (plank.GetComponent<SceneItemCollider>(), plank.GetChild(1).GetComponent<SceneItemCollider>(), plank.GetChild(2).GetComponent<SceneItemCollider>());

			lineRenderer[i].SetPosition(0, centralPointTransform.position);
			lineRenderer[i].SetPosition(1, plankTransform[i].position);

			// 调整角度
			if(plankCount==3){
				// Counter-rotates the plank's parent by the holder's angle so the plank starts
				// level; with 3 planks, the first holder at 120° gets -120°. Only counts of 3 and
				// 4 get this.
				plank.parent.localRotation=Quaternion.Euler(0,0,-holder.transform.eulerAngles.z);
			}
			if(plankCount==4){
				plank.parent.localRotation=Quaternion.Euler(0,0,-holder.transform.eulerAngles.z);
			}

			gameObjectsProp.Add(holder);
		}
		
	}

	public override bool OnDragCreate ()
	{
		base.OnDragCreate ();
		// 创建
		CreateProp ();
		return true;
	}

	public void CordSize(int size)
	{
		// Changing the cord length rebuilds every plank at the new radius.
		cordSize = size;
		ClearProp ();
		CreateProp ();
	}


	public void PlankSize(int size)
	{
		// Each pass stores the same scale, so the loop acts as a single assignment: 0 gives normal
		// size, 1 doubles x, and any other value keeps the previous scale. With no planks, nothing
		// is stored.
		for(int i=0;i<plankCount;i++){
			if(size==0){
				plankSize=Vector3.one;
			}
			if(size==1){
				plankSize=new Vector3(2,1,1);
			}
		}
	}


	public override void OnCreate ()
	{
		base.OnCreate ();
    }

	public override void OnCreateEndAll ()
	{
		base.OnCreateEndAll ();
		for(int i=0;i<gameObjectsProp.Count;i++){
			lineRenderer[i].SetPosition(0, centralPointTransform.position);
			lineRenderer[i].SetPosition(1, plankTransform[i].position);
		}
	}

	/// <summary>
	/// 销毁
	/// </summary>
	public void ClearProp()
	{
		// Destroy removes the holders at the end of the frame, while the lists are emptied at once
		// so CreateProp can refill them in step.
		for(int i=0;i<gameObjectsProp.Count;i++){
			Destroy (gameObjectsProp [i]);
		}
		gameObjectsProp.Clear ();
		lineRenderer.Clear ();
		plankTransform.Clear ();
	}

	public override void SetPos (Vector2 pos)
	{
		base.SetPos (pos);
		for(int i=0;i<gameObjectsProp.Count;i++){
			lineRenderer[i].SetPosition(0, centralPointTransform.position);
			lineRenderer[i].SetPosition(1, plankTransform[i].position);
		}
	}
	public override void HoldOn ()
	{
		base.HoldOn ();

		// Setting isHold stops Update from turning the planks.
		isHold = true;
		for (int i = 0; i < gameObjectsProp.Count; i++)
		{
			// Each holder's "Point" child is moved back onto its holder before the cords are
			// redrawn.
			gameObjectsProp[i].transform.Find("Point").localPosition = Vector3.zero;
			lineRenderer[i].SetPosition(0, centralPointTransform.position);
			lineRenderer[i].SetPosition(1, plankTransform[i].position);
		}
	}

	public void PlankPos(Vector2 pos)
	{
		// Stores the new scene position and leaves it to the base OnReset to apply.
		mScenePos = pos;
		OnReset();
	}

	public override void HoldOff ()
	{
		base.HoldOff ();
		// Lets Update turn the planks again.
		isHold = false;
	}
	
}
