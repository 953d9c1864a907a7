/*
 * Runs every registered balance parser over the "configs" object of one remote balance payload,
 * then merges the dynamic configurers they produce into the configuration manager. Parsers are
 * registered by the configuration manager's configurer for this type when the manager is
 * constructed. Parse then reads the version and hands the configs to each parser, logging and
 * skipping any parser that throws.
 */
using System.Collections.Generic;
using System;
using LorviRa.Foundation.Base.Configuration;
using NiceJson;
using UnityEngine;

namespace LorviRa.Foundation.Base.SplitTesting
{
    public class RemoteBalanceParsingManager
    {
        private ConfigurationManager configManager;
        private readonly List<RemoteBalanceParser> configParsers = new List<RemoteBalanceParser>();

        public RemoteBalanceParsingManager()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public void Register(RemoteBalanceParser parser)
        {
            configParsers.Add(parser);
        }

        public void Parse(JsonObject data, ConfigurationManager configManager, RemoteBalanceManager balanceInitializer)
        {
            this.configManager = configManager;
            TryParseConfigVersion(data, balanceInitializer);
            TryParseConfigs(data);
        }

        private void TryParseConfigVersion(JsonObject data, RemoteBalanceManager balanceInitializer)
        {
            // The value stays -1 when the payload has no configVersion key, so the balance manager
            // then reports -1.
            var configVersion = -1;
            if (data.ContainsKey("configVersion"))
            {
                // The node is converted to a string and then parsed, so "12" yields 12.
                configVersion = int.Parse((string)data["configVersion"]);
            }
            balanceInitializer.SetBalanceConfigVersion(configVersion);
        }

        private void TryParseConfigs(JsonObject data)
        {
            try
            {
                var configs = data["configs"].As<JsonObject>();
                foreach (var parser in configParsers)
                    TryParse(parser, configs);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        private void TryParse(RemoteBalanceParser parser, JsonNode data)
        {
            try
            {
                parser.Parse(data, this);
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Error parsing config for {0} : {1}", parser.GetType(), ex);
            }
        }

        /// <summary>
        /// Merges a new configurer with whatever is already registered for T. An existing composite
        /// simply grows. Otherwise a new composite holds the old configurer first, if there is one,
        /// then the new one, and replaces the old registration. Example: an existing plain
        /// configurer A plus a new B becomes the composite [A, B], so A still runs before the
        /// remote values.
        /// </summary>
        public void AddConfigurer<T>(Configurer<T> configurer)
        {
            var currentConfigurer = configManager.FindConfigurer<T>();
            if (currentConfigurer is CompositeConfigurer<T>)
                currentConfigurer.As<CompositeConfigurer<T>>().AddConfigurer(configurer);
            else
            {
                var composite = new CompositeConfigurer<T>();
                if (currentConfigurer != null) composite.AddConfigurer(currentConfigurer);
                composite.AddConfigurer(configurer);
                configManager.RemoveConfigurer<T>();
                configManager.Register(composite);
            }
        }
    }
}
