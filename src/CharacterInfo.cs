/*
 * Plain serializable record grouping a name, a Sprite and description text.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterInfo
{
	public string name;
	public Sprite sprite;
	public string desc;
}
