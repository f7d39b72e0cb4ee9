/*
 * Unit-type tuning asset whose only logic scales the base buy price by unit level.
 */
using UnityEngine;

public class ArmyData:ScriptableObject
{
	public string armyCode;
	
	public int initAttack;
	public int initHealth;
	public float attackRatio;	//随着等级提高的攻击力百分比
	public float healthRatio;  //随着等级提高的血量百分比
	public int speed; 			//移动速度
	public int range;	//攻击范围
	public float AtkInterval;	//攻击间隔
	public float coolDownSeconds;	//出兵时需要的准备时间
	public ATK_TYPE atkType;
	public AMR_TYPE amrType;
	public Price buyPrice;	//出兵需要的各种能量数
	public int buildSeconds;
	public int unlockLevel;

	/// <summary>
	/// Level 1 or below returns the base price; above it, base 20 petrol and 10 gold at level 3
	/// give 30 and 14, zero gold stays zero, and gems become zero.
	/// </summary>
	public Price GetBuyPrice(int level){
		if(level<=1)
			return buyPrice;
		Price price = new Price(buyPrice.Petrol + (level-1)*5, (buyPrice.Gold!=0)?(buyPrice.Gold + (level-1)*2):0, 0);
		return price;
	}
}
