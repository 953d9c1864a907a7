/*
 * Serializable settings for rewarded video ads: which provider, whether active, and two reward
 * amounts.
 */
using System;

[Serializable]
public class VideoAdConfig
{
	public enum Provider
	{
		Null,
		Tapsell,
		Tapligh
	}

	public Provider provider;

	public bool activate;

	public int rewardInTime;

	public int rewardInEnergy;
}
