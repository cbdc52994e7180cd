/*
 * Serializable record pairing a name with an integer price.
 */
using System;

[Serializable]
public class CloudData
{
	public string name;

	public int price;
}
