/*
 * Serializable record holding one long value, lastTime, for saved video ad state.
 */
using System;

[Serializable]
public class VideoAdData
{
	public long lastTime;
}
