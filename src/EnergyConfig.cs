/*
 * Grants energy by calling the game manager's regenerate once per unit; OwnedAmount always returns
 * 1.
 */
using UnityEngine;
using LorviRa.Game;

[CreateAssetMenu(menuName = "Game/Energy")]
public class EnergyConfig : ScriptableObject, GrantableType
{
	public void Grant(int amount, string sinkAndSourceEventType)
	{
		for (int i = 0; i < amount; i++)
		{
			Base.gameManager.RegenerateEnergy(() => { });
		}
	}

	public int OwnedAmount() => 1;
}
