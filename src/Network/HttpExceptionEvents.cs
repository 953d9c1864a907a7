/*
 * Two game events for network errors: one carries a server message type and payload, the other
 * names the request type that the exception manager checks.
 */
using System;

namespace Network
{
    public class HttpExceptionEvent : GameEvent
    {
        public string msgType;
        public string data;

        public HttpExceptionEvent(string msgType, string data)
        {
            this.msgType = msgType;
            this.data = data;
        }
    }

    public class HttpParseExceptionEvent : GameEvent
    {
        public Type requestType;

        public HttpParseExceptionEvent(Type type)
        {
            requestType = type;
        }
    }
}
