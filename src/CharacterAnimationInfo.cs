/*
 * Serializable record for one character animation: DragonBones data, bone and atlas strings,
 * armature name, and position and scale offsets.
 */
using DragonBones;
using System;
using UnityEngine;

[System.SerializableAttribute]
public class CharacterAnimationInfo
{
	public string animationName;

	public UnityDragonBonesData dragonBoneData;

	public string bonesData;

	public string atlasData;

	public string roleArmature;

	public UnityEngine.Vector3 posOffset;

	public UnityEngine.Vector3 scaleOffset;
}
