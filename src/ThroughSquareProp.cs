/*
 * Makes a block that objects on layer 11 or 12 can pass through from one side and that turns solid
 * from the other, with the direction set by level parameters. Init registers a trigger-enter
 * handler on diamondsCollider. When a layer 11 or 12 object enters, the handler compares its
 * velocity and position with the block, and on a match it calls DiamondsBoxCollider. That method
 * makes the box solid and registers stay and exit handlers that decide whether it turns back into
 * a trigger. UpdateParameter reads "toggle_bricktype" and passes it to StopDirection, which stores
 * directionNum and rotates imageIcon to match.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人物传送砖
/// </summary>
public class ThroughSquareProp : SceneItemBase
{
	[SerializeField] private SceneItemCollider diamondsCollider;
	[SerializeField] private BoxCollider2D diamondsBoxCollider2D;
	[SerializeField] private Transform imageIcon;

	/// <summary>
	/// Stays 0 until UpdateParameter sets it. Values outside 0–3 reach the final else branch, which
	/// keeps the box a trigger.
	/// </summary>
	private int directionNum;//改变钻石的方向，0下，1上，2左，3右
	private Transform player;

	protected override void Init()
	{
		base.Init();
		ThroughSquare();

	}
	/// <summary>
	/// 方向逻辑
	/// </summary>
	private void ThroughSquare()
	{
		
	  diamondsCollider.SetTriggerEnterEvent((GameObject g) =>
		{
			// Only layer 11 and 12 objects are handled. player holds the last object that entered.
			if (g.layer == 11 || g.layer == 12)
			{
				player = g.transform;
				// The entering object must carry a Rigidbody2D.
				Vector2 currentSpeed = g.GetComponent<Rigidbody2D>().velocity;
				if (directionNum == 0)
				{
					// Direction 0: an object falling or nearly still (vertical speed at most 0.05)
					// and more than 0.05 above the block's origin turns the box solid. For
					// example, vertical speed -2 at block height +0.5 matches.
					if (currentSpeed.y <= 0.05F)
					{
						if (player.position.y > (transform.position.y + 0.05f))
						{
							DiamondsBoxCollider();
						}
					}
				}
				//第二种向上的判断
				else if (directionNum == 1)
				{
					// Direction 1 is the mirror case: the object is moving up and is below block
					// height +0.05.
					if (currentSpeed.y > 0f)
					{
						if (player.position.y < (transform.position.y + 0.05f))
						{
							DiamondsBoxCollider();
						}
					}
				}
				//向左的判断
				else if (directionNum == 2)
				{
					if (currentSpeed.x > 0f && player.position.y < (transform.position.y + 0.05f))//防止有时候碰撞会出问题
					{

						DiamondsBoxCollider();
					}

					// When horizontal speed is exactly zero, the box is solid, unless the object
					// is more than 0.7 above the block's origin; then it stays a trigger.
					if (currentSpeed.x == 0)
					{
						diamondsBoxCollider2D.isTrigger = false;
						if (player.position.y > (transform.position.y + 0.7f))
						{
							diamondsBoxCollider2D.isTrigger = true;
						}
					}
				}
				//向右的判断
				else if (directionNum == 3)
				{
					Debug.Log(2);
					if (currentSpeed.x < 0)
					{
						if (player.position.y < (transform.position.y + 0.05f))
						{
							DiamondsBoxCollider();
						}
					}

					if (currentSpeed.x == 0)
					{
						diamondsBoxCollider2D.isTrigger = false;
						if (player.position.y > (transform.position.y + 0.7f))
						{
							diamondsBoxCollider2D.isTrigger = true;
						}
					}
				}
				else//不改变状态
				{
					diamondsBoxCollider2D.isTrigger = true;
				}
			}
		});
	}

	/// <summary>
	/// stayFlag is shared by both lambdas below. It records whether a layer 12 object touched the
	/// box during this solid phase.
	/// </summary>
	private void DiamondsBoxCollider()
	{
		int stayFlag = 0;
		diamondsBoxCollider2D.isTrigger = false;
		//碰撞检测
		diamondsCollider.SetCollisonStayEvent((GameObject k) =>
		{
			if (k.layer == 12)
			{
				stayFlag = 1;
			}
		});
      //碰撞检测离开
		diamondsCollider.SetCollisonExitEvent((GameObject b) =>
		{
			if (b.layer == 11 || b.layer == 12)
			{

				// On exit, the box stays solid only if a layer 12 object was recorded and the
				// direction is not 1. Otherwise it reverts to a trigger. Both paths clear the
				// flag.
				if ((stayFlag != 0) && (directionNum != 1))
				{
					diamondsBoxCollider2D.isTrigger = false;
					stayFlag = 0;
				}
				else
				{
					diamondsBoxCollider2D.isTrigger = true;
					stayFlag = 0;
				}
			}
		});
	}

	protected override void UpdateParameter(List<MetaValue> values)
	{
		base.UpdateParameter(values);
		// If the tag is missing, Find returns null and the direction is left unchanged. A
		// non-numeric value makes int.Parse throw.
		MetaValue metaValue = values.Find(v1 => v1.tag == "toggle_bricktype");
		if (metaValue != null)
		{
			StopDirection(int.Parse(metaValue.value));
		}
	}

	/// <summary>
	/// Icon rotation: 0→0°, 1→180°, 2→90°, 3→270°. Any other value is stored but leaves the icon's
	/// rotation as it was.
	/// </summary>
	private void StopDirection(int direction)
	{
		directionNum = direction;
		switch (direction)
		{
			case 0:
				imageIcon.localEulerAngles = new Vector3(0f, 0f, 0f);
				break;
			case 1:
				imageIcon.localEulerAngles = new Vector3(0f, 0f, 180f);
				break;
			case 2:
				imageIcon.localEulerAngles = new Vector3(0f, 0f, 90f);
				break;
			case 3:
				imageIcon.localEulerAngles = new Vector3(0f, 0f, 270f);
				break;
		}
	}

	public override void HoldOn()
	{
		base.HoldOn();
	}

	public override void HoldOff()
	{
		base.HoldOff();
	}


}
