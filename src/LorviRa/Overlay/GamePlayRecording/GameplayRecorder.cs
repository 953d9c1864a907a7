/*
 * Records play of early, unstarred campaign stages and uploads it to a log server. A qualifying
 * stage start snapshots player and device data into the shared session. While isRecording is set,
 * Update timestamps raw input each frame and OnEvent adds records for customer, converter,
 * ingredient, food, power-up and trash events. A stage finish sends the session as completed and
 * clears it. Pausing the app sends what has been collected so far without stopping. Each upload is
 * compressed JSON posted together with the ad identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorviRa.Foundation.Base.MarketFunctionality;
using LorviRa.Foundation.Base.PlatformFunctionality;
using LorviRa.Foundation.Base.Server;
using LorviRa.Game.Gameplay;
using LorviRa.Game.PowerUp;
using LorviRa.Utiltiy.Base;
using NiceJson;
using UnityEngine;

namespace LorviRa.Overlay.GamePlayRecording
{

	public class GameplayRecorder : MonoBehaviour, EventListener
	{
		/// <summary>
		/// A single reusable container that StartRecording and StopRecording reset with Clear
		/// instead of replacing it.
		/// </summary>
		public class RecordingSession
		{
			public MetaData metaData;
			/// <summary>
			/// The reference never changes, but the queue is filled and emptied in place; the order
			/// of enqueueing is the order in which records are serialized.
			/// </summary>
			public readonly Queue<Record> records;

			public RecordingSession()
			{
				records = new Queue<Record>();
				metaData = new MetaData();
			}

			public void Clear()
			{
				records.Clear();
				// Replaces the metadata with a fresh object whose fields are all default, so
				// StartRecording must fill it after calling Clear.
				this.metaData = new MetaData();
			}

			public class MetaData
			{
				public LevelData levelData;
				public int gems;
				public int coins;
				public Dictionary<ConsumableType, int> consumbles;
				public HashSet<ConvertorConfig> equipedConverters;
				public Resolution resolution;

				public MetaData()
				{

				}
			}
		}

		/// <summary>
		/// Inclusive upper bound on the stage index: with 10, stage 10 is recorded and stage 11 is
		/// not.
		/// </summary>
		public int maxStageToRecord;
		/// <summary>
		/// Read only in Init; when false, the recorder never registers for events and nothing is
		/// recorded.
		/// </summary>
		public bool enable;
		/// <summary>
		/// Host of the server that receives the records at /match/log.
		/// </summary>
		public string logServerAddress = "api.kitchen.example";

		private bool isRecording;
		private float elapsedTime;
		private readonly RecordingSession session = new RecordingSession();
		/// <summary>
		/// Sent as gAdId. It stays "EMPTY" until the Adjust callback runs, and a null result from
		/// that callback is also replaced by "EMPTY".
		/// </summary>
		private string googleAdId = "EMPTY";

		public void Init()
		{
			if(!enable) {
				return;
			}
			Debug.LogWarning("GameplayRecorder is activated");
			com.adjust.sdk.Adjust.getGoogleAdId((googleAdId) => {
				this.googleAdId = googleAdId;
				if(this.googleAdId == null) {
					this.googleAdId = "EMPTY";
				}
			});
			ServiceLocator.Find<EventManager>().Register(this);
		}

		/// <summary>
		/// Sends a partial upload marked not completed, but leaves recording running and the
		/// session intact. A later stage finish therefore sends these same records again along with
		/// the rest, marked completed.
		/// </summary>
		private void OnApplicationPause(bool isPaused)
		{
			if(isPaused) {
				if(isRecording) {
					SendRecords(false);
				}
			}
		}

		private void Update()
		{
			if(!isRecording) return;

			// Advanced before input is read, so records added this frame carry this frame's time;
			// Time.deltaTime is scaled, so time does not advance while the time scale is zero.
			elapsedTime += Time.deltaTime;
			RecordRawInput();
		}

		/// <summary>
		/// Clears any session already in progress without sending it, so a second stage start
		/// before a finish discards the earlier records.
		/// </summary>
		private void StartRecording()
		{
			isRecording = true;
			elapsedTime = 0;
			session.Clear();
			session.metaData.levelData = KitchenManager.level;
			session.metaData.coins = Base.gameManager.player.totalCoins;
			session.metaData.gems = Base.gameManager.player.totalGems;

			session.metaData.consumbles = ServiceLocator.Find<ConsumableInventory>().GetConsumableInventory();

			// A set is used, so two equipped converters that share one config are stored once.
			session.metaData.equipedConverters = new HashSet<ConvertorConfig>(
				Base.gameManager.player.currentConvertors.Select(d => d.convertorRef));


			session.metaData.resolution = Screen.currentResolution;
		}

		private void StopRecording()
		{
			// Cleared first so Update stops adding input before the session is sent and emptied.
			isRecording = false;
			SendRecords(true);
			session.Clear();
		}

		/// <summary>
		/// isCompleted is true after a stage finish and false after an app pause. Any exception
		/// while building the request is logged and swallowed, and replies and errors from the
		/// server are ignored, so nothing is retried.
		/// </summary>
		private void SendRecords(bool isCompleted)
		{
			try {
				var sessionString = SerializeSession();
				var compressed = StringCompressionUtility.Compress(sessionString);
				var json = new JsonObject();
				json.Add("adId", com.adjust.sdk.Adjust.getAdid());
				json.Add("gAdId", googleAdId);
				json.Add("stage", session.metaData.levelData.levelRef.levelIndex);
				json.Add("star", session.metaData.levelData.levelConfig.star);
				json.Add("data", compressed);
				json.Add("type", "CAMPAIGN");
				json.Add("completed", isCompleted);

				// Posts to logServerAddress followed by "/match/log", adding the market name and
				// the client version code as headers.
				var request = new HTTPRequestBuilder()
					.SetType(HTTPRequestType.POST)
					.SetURL(string.Format("{0}/match/log", logServerAddress))
					.AddHeader("Content-Type", "application/json")
					.AddHeader("market", ServiceLocator.Find<MarketFunctionalityManager>().MarketName())
					.AddHeader("client-version", ServiceLocator.Find<PlatformFunctionalityManager>().VersionCode().ToString())
					.SetBody(json.ToJsonString())
					.Build();
				ServiceLocator.Find<ServerConnection>().Request(request,
				                                                (msg) => { },
				                                                (err) => { });
			} catch(Exception e) {
				Debug.LogErrorFormat("There was an error sending records to server:\n {0}", e);
			}
		}

		private void RecordRawInput()
		{
			if(Input.GetKeyDown(KeyCode.Escape)) {
				AddRecord(new DeviceBackRecord());
			}

			// Editor testing
			if(Input.GetMouseButtonDown(0)) {
				AddRecord(new TouchRecord(0, TouchPhase.Began, Input.mousePosition));
			} else if(Input.GetMouseButtonUp(0)) {
				AddRecord(new TouchRecord(0, TouchPhase.Ended, Input.mousePosition));
			} else if(Input.GetMouseButton(0)) {
				AddRecord(new TouchRecord(0, TouchPhase.Moved, Input.mousePosition));
			}

			// Mobile
			for(var i = 0; i < Input.touchCount; i++) {
				var touch = Input.GetTouch(i);
				AddRecord(new TouchRecord(i, touch.phase, touch.position));
			}
		}

		/// <summary>
		/// Start and finish events are handled here and never reach ProcessRecordingEvents, and a
		/// finish only stops a recording that is running. With maxStageToRecord 10, stage 7 with 0
		/// stars starts a recording, but the same stage after a star has been earned does not.
		/// </summary>
		public void OnEvent(GameEvent evt, object sender)
		{
			try {
				if(evt.IsTypeOf<StageStartedEvent>() && !(Base.gameManager.CurrentState is State_InGamePvp) && KitchenManager.level.levelRef.levelIndex <= maxStageToRecord && KitchenManager.level.levelConfig.star == 0) {
					StartRecording();
				} else if(evt.IsTypeOf<StageFinishEvent>() && !(Base.gameManager.CurrentState is State_InGamePvp) && isRecording) {
					StopRecording();
				} else if(isRecording) {
					ProcessRecordingEvents(evt);
				}

			} catch(Exception e) {
				Debug.LogErrorFormat("There was an error in {0}:\n {1}", GetType(), e);
			}
		}

		private void ProcessRecordingEvents(GameEvent evt)
		{
			if(evt is CustomerEvent) {
				RecordCustomerEvent(evt as CustomerEvent);
			} else if(evt is ConverterEvent) {
				RecordConverterEvent(evt as ConverterEvent);
			} else if(evt is IngredientCategoryEvent) {
				RecordIngredientCategoryEvent(evt as IngredientCategoryEvent);
			} else if(evt is FoodPresenterEvent) {
				RecordFoodPresenterEvent(evt as FoodPresenterEvent);
			} else if(evt is PowerUpExecutedEvent) {
				RecordPowerEvent(evt as PowerUpExecutedEvent);
			} else if(evt is TrashedEvent) {
				RecordTrashEvent(evt as TrashedEvent);
			}
		}

		private void RecordCustomerEvent(CustomerEvent evt)
		{
			if(evt is CustomerEnteredEvent) {
				AddRecord(new CustomerEnterRecord(evt.customer));
			} else if(evt is CustomerServicedEvent) {
				AddRecord(new CustomerServiceRecord(evt.customer));
			} else if(evt is CustomerMissedEvent) {
				AddRecord(new CustomerMisseRecord(evt.customer));
			}
		}

		private void RecordConverterEvent(ConverterEvent evt)
		{
			if(evt is ConverterActivatedEvent) {
				AddRecord(new ConverterActivationRecord(evt.converter));
			} else if(evt is ConverterInputAddedEvent) {
				AddRecord(new ConverterInputAddRecord((evt as ConverterInputAddedEvent).input, evt.converter));
			} else if(evt is ConverterOutputRemovedEvent) {
				AddRecord(new ConverterOutputRemoveRecord((evt as ConverterOutputRemovedEvent).output, evt.converter));
			}
		}

		private void RecordIngredientCategoryEvent(IngredientCategoryEvent evt)
		{
			if(evt is IngredientCategoryOpenedEvent) {
				AddRecord(new IngredientCategoryOpenRecord(evt.categorySlot.categoryRef));
			} else if(evt is IngredientCategoryClosedEvent) {
				AddRecord(new IngredientCategoryCloseRecord(null));
			}
		}

		private void RecordFoodPresenterEvent(FoodPresenterEvent evt)
		{
			if(evt is FoodSelectedEvent) {
				AddRecord(new FoodSelectRecord(evt.food));
			} else if(evt is FoodDeselectedEvent) {
				AddRecord(new FoodDeselectRecord(evt.food));
			}
		}

		private void RecordPowerEvent(PowerUpExecutedEvent evt)
		{
			AddRecord(new PowerUpExecutionRecord(evt.powerUp.Config()));
		}

		private void RecordTrashEvent(TrashedEvent evt)
		{
			if(evt is ConverterInputsTrashedEvent) {
				AddRecord(new TrashRecord((evt as ConverterInputsTrashedEvent).inputs));
			} else if(evt is FoodTrashedEvent) {
				// A single trashed food is wrapped in a list so that both kinds of trash event
				// share TrashRecord.
				AddRecord(new TrashRecord(new List<FoodConfig>() { (evt as FoodTrashedEvent).food }));
			}
		}

		/* ---------- RECORDING ---------*/
		private void AddRecord(Record record)
		{
			// Times are seconds since StartRecording reset elapsedTime to zero.
			record.SetRecordTime(elapsedTime);
			session.records.Enqueue(record);
		}

		/// <summary>
		/// Flat copy of the metadata for JsonUtility, which does not serialize dictionaries or hash
		/// sets: converters become their ids and consumables become an array of entries.
		/// </summary>
		[Serializable]
		private class SerializableSessionMetaData
		{
			public int gems;
			public int coins;
			public int levelIndex;
			public int levelStar;
			public Vector2 resolution;
			public int[] equipedCoverters;
			public ConsumableItemEntry[] consumables;

			public SerializableSessionMetaData(RecordingSession.MetaData metaData)
			{
				gems = metaData.gems;
				coins = metaData.coins;
				levelIndex = metaData.levelData.levelRef.levelIndex;
				levelStar = metaData.levelData.levelConfig.star;
				resolution = new Vector2(metaData.resolution.width, metaData.resolution.height);
				equipedCoverters = metaData.equipedConverters.Select(c => c.id).ToArray();
				consumables = metaData.consumbles.Select(entry => new ConsumableItemEntry(entry.Key.GetType().ToString(), entry.Value)).ToArray();
			}

			[Serializable]
			public struct ConsumableItemEntry
			{
				public string type;
				public int amount;

				public ConsumableItemEntry(string type, int amount)
				{
					this.type = type;
					this.amount = amount;
				}
			}
		}

		/// <summary>
		/// Builds one JSON object in which Meta holds the JsonUtility text of the flattened
		/// metadata and Records holds each record's ToJson in queue order.
		/// </summary>
		private string SerializeSession()
		{
			var metaRecord = new SerializableSessionMetaData(session.metaData);
			var metaJson = JsonUtility.ToJson(metaRecord);

			var recordsJsonArray = new JsonArray();
			foreach(var record in session.records) {
				recordsJsonArray.Add(record.ToJson());
			}

			JsonObject res = new JsonObject();
			res.Add("Meta", metaJson);
			res.Add("Records", recordsJsonArray);
			return res.ToJsonString();
		}
	}
}
