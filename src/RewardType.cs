/*
 * Lists the kinds of reward, such as currencies, grenades and air strikes.
 */
using UnityEngine;

public enum RewardType
{
	/// <summary>
	/// Cash is 0, so an unset RewardType defaults to it.
	/// </summary>
	Cash,
	Gold,
	Coins,
	Grenades,
	DoubleReward,
	CashGunStore,
	AirStrike
}
