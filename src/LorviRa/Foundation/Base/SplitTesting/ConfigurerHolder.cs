/*
 * Wraps a typed dynamic configurer so a parser can keep configurers of different types in one
 * list. The holder exposes the configurer untyped but still registers it under its own type.
 */
using LorviRa.Foundation.Base.Configuration;

namespace LorviRa.Foundation.Base.SplitTesting
{
    public class ConfigurerHolder<T> : ConfigurerHolder
    {
        private DynamicConfigurer<T> dynamicConfigurer; 

        public ConfigurerHolder(DynamicConfigurer<T> dynamicConfigurer)
        {
            this.dynamicConfigurer = dynamicConfigurer;
        }

        public Configurer Configurer()
        {
            return dynamicConfigurer;
        }
        
        public void RegisterTo(RemoteBalanceParsingManager manager)
        {
            manager.AddConfigurer(dynamicConfigurer);
        }   
    }
}
