/*
 * Value type holding petrol, gold and gem amounts, copied on assignment.
 */
using UnityEngine;

[System.Serializable]
public struct Price
{
	public int Petrol;
    public int Gold;
    public int Gems;

	public Price( int petrol, int gold, int gems )
	{
		Petrol = petrol;
        Gold = gold;
        Gems = gems;
	}
}
