/*
 * Serializable record pairing a name with a float value.
 */
using System;

[Serializable]
public class VarsCloudData
{
	public string name;

	public float value;
}
