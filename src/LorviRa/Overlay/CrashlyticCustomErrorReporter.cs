/*
 * Forwards every Unity log message of type Error or Assert to Crashlytics as a custom exception,
 * subscribing in Awake.
 */
using UnityEngine;

namespace LorviRa.Overlay
{
	public class CrashlyticCustomErrorReporter : MonoBehaviour
	{

		private void Awake()
		{
			Application.logMessageReceived += HandleLog;

		}

		private void HandleLog(string condition, string stackTrace, LogType type)
		{
			if(type == LogType.Assert || type == LogType.Error) {
				Fabric.Crashlytics.Crashlytics.RecordCustomException("Custom Error", condition + stackTrace, stackTrace);
			}
		}
	}
}
