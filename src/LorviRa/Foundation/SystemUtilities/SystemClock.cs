/*
 * Declares a service that reports the current date when asked.
 */
using System;

namespace LorviRa.Foundation.SystemUtilities
{
    public interface SystemClock : Service
    {
        DateTime CurrentDate();
    }
}
