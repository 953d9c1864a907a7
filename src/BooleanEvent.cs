/*
 * UnityEvent with one bool argument, made serializable for inspector wiring.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class BooleanEvent : UnityEvent<bool>
{
}
