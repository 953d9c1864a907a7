using LorviRa.Foundation.Base.PlatformFunctionality;
using UnityEngine;

namespace LorviRa.Foundation.Unity.PlatformFunctionality
{
    public class AndroidPlatformFunctionalityManager : PlatformFunctionalityManager
    {
        /// <summary>
        /// The digits of the version name, e.g. "1.2.3" gives 123; 0 when it has none.
        /// </summary>
        public int VersionCode()
        {
            var digits = new System.Text.StringBuilder();
            foreach (var c in Application.version ?? string.Empty)
            {
                if (char.IsDigit(c))
                    digits.Append(c);
            }
            int versionCode;
            return int.TryParse(digits.ToString(), out versionCode) ? versionCode : 0;
        }
    }
}
