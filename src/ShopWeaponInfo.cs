using UnityEngine;

/// <summary>
/// A weapon in the shop grid: its number in the game (the skin it unlocks), its price in cash, and the
/// stats the shop's bars show, each 0 to 100. Its name is its GameObject's.
/// </summary>
public class ShopWeaponInfo : MonoBehaviour {
	public int nrInGame;
	public int priceInC;
	public int damage, rate, accuracy;
}
