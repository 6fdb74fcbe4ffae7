/*
 * Turns a signpost graphic to an angle taken from the "scrollbar_starttime" parameter, and keeps
 * the angle so Init can apply it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuidepostSripts : SceneItemBase
{
	[SerializeField]
	Transform suidepostTransform;
	float rotationAngle;

	protected override void Init()
	{
		base.Init();
		RotationAngle(rotationAngle);
	}

	protected override void UpdateParameter(List<MetaValue> values)
	{
		base.UpdateParameter(values);

		var angleValue=values.Find(v=>v.tag=="scrollbar_starttime");
		if (angleValue!=null)
		{
			RotationAngle(float.Parse(angleValue.value));
		}
	}

	void RotationAngle(float angle){
		rotationAngle = angle;
		// The angle is negated, so a value of 90 gives a z rotation of -90.
		suidepostTransform.localEulerAngles = new Vector3 (0,0,-angle);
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
