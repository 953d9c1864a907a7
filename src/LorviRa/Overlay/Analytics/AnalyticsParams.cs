using System.Collections.Generic;

namespace LorviRa.Overlay.Analytics
{
    /// <summary>
    /// Helpers on analytics parameter dictionaries.
    /// </summary>
    public static class AnalyticsParams
    {
        /// <summary>
        /// Sets or overwrites the key and returns the same dictionary, so calls can be chained.
        /// </summary>
        public static Dictionary<string, object> SetParam(this Dictionary<string, object> params_, string key, object value)
        {
            params_[key] = value;
            return params_;
        }

        /// <summary>
        /// Stores the callback's current value under the callback's parameter name.
        /// </summary>
        public static Dictionary<string, object> SetParam(this Dictionary<string, object> params_, AnalyticsAdjust.ParameterCallback parameter)
        {
            params_[parameter.paramName] = parameter.callback();
            return params_;
        }

        /// <summary>
        /// The value under key as text, or "" when the key is missing or its value is null.
        /// </summary>
        public static string GetDevtodevParam(this Dictionary<string, object> params_, string key)
        {
            object value;
            if (params_.TryGetValue(key, out value) && value != null)
            {
                return value.ToString();
            }
            return string.Empty;
        }
    }
}
