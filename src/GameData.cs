/*
 * Serializable record of the player's persistent state: coins, reached height, purchase and
 * settings flags, upgrade progress, the cloth id equipped in each of four slots and which cloth
 * has been purchased.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameData
{
    int coins;	
	public int Coins
	{
        get { return coins; }
		set { coins = value;}
	}

    public int ReachedHeight { get; set; }

    public bool DevDealBought { get; set; }

    public bool SoundOn { get; set; }

    public bool MusicOn { get; set; }

    public bool LeftHanded { get; set; }

    public List<UpgradeProgress> UpgradesProgress { get; set; }

    /// <summary>
    /// equiped cloth
    /// </summary>
	public int EquipedHeadId { get; set; }
	public int EquipedChestId { get; set; }
	public int EquipedLegsId { get; set; }
	public int EquipedBootsId { get; set; }

    /// <summary>
    /// saves which cloth has been purchased
    /// </summary>
    public ClothProgress ClothProgress { get; set; }
}
