/*
 * Persists the sound service's music and SFX mute flags as one JSON record under the key. Load
 * applies both flags to the service when a record parses, and Save reads the service's current
 * flags.
 */
using System;
using UnityEngine;
using TelreTro;
using LorviRa.Foundation.Base.PersistentData;

namespace LorviRa.Data.PersistentData
{
	public class GameSoundServicePersistentLoader : PersistentDataLoader
	{
		[Serializable] public class GameSoundServiceData
		{
			public bool isSFXMuted = false;
			public bool isMusicMuted = false;
		}

		private const string key = "SoundService";

		private GameSoundService gameSoundService;

		public GameSoundServicePersistentLoader(GameSoundService gameSoundService)
		{
			this.gameSoundService = gameSoundService;
		}

		public void Load()
		{
			GameSoundServiceData loadingData = JsonUtility.FromJson<GameSoundServiceData>(PlayerPrefsEx.GetString(key));

			// A null parse result leaves the service's current mute settings untouched.
			if (loadingData != null) {
				gameSoundService.SetMuiscMuteness(loadingData.isMusicMuted);
				gameSoundService.SetSFXMuteness(loadingData.isSFXMuted);
			}
		}

		public void Save()
		{
			GameSoundServiceData savingData = new GameSoundServiceData();

			savingData.isMusicMuted = gameSoundService.IsMusicMuted();
			savingData.isSFXMuted = gameSoundService.IsSFXMuted();

			PlayerPrefsEx.SetString(key, JsonUtility.ToJson(savingData));
		}
	}
}
