using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// One matchmaking step from the server: how long to search, and for each named parameter the
    /// three numbers the server gives for it.
    /// </summary>
    public class MatchMakingParamtersData
    {
        public float timeoutDuration;
        public readonly Dictionary<string, long[]> parameters = new Dictionary<string, long[]>();

        public void SetTimeout(int seconds)
        {
            timeoutDuration = seconds;
        }

        public void AddParameter(string name, long first, long second, long third)
        {
            parameters[name] = new[] {first, second, third};
        }
    }
}
