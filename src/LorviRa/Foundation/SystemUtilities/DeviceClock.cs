/*
 * Supplies the current date from the device's local clock.
 */
using System;

namespace LorviRa.Foundation.SystemUtilities
{
    public class DeviceClock : SystemClock
    {
        public DateTime CurrentDate()
        {
            return DateTime.Now;
        }
    }
}
