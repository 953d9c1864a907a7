/*
 * Base for parsers that turn one section of remote balance JSON into deferred configuration. Parse
 * runs in a fixed order. First the subclass creates its dynamic configurers. Then it parses the
 * data, building contexts and actions that find those configurers by type and queue config actions
 * on them. Finally every configurer is handed to the parsing manager, so configurers must exist
 * before InternalParse asks for them.
 */
using System.Collections.Generic;
using System;
using LorviRa.Foundation.Base.Configuration;
using NiceJson;
using UnityEngine;

namespace LorviRa.Foundation.Base.SplitTesting
{
    public abstract class BasicRemoteBalanceParser : RemoteBalanceParser
    {
        protected RemoteBalanceParsingManager parsingManager;
        private readonly List<ConfigurerHolder> configurerHolders = new List<ConfigurerHolder>();

        public void Parse(JsonNode data, RemoteBalanceParsingManager configManager)
        {
            parsingManager = configManager;
            InitialDynamicConfigurers();
            InternalParse(data);
            RegisterDynamicConfigurers();
        }
        
        protected abstract void InitialDynamicConfigurers();
        protected abstract void InternalParse(JsonNode data);

        /// <summary>
        /// Returns the configurer of the first holder that is a DynamicConfigurer of T, or null if
        /// AddConfigurerFor&lt;T&gt; was never called. If there are duplicates, the one added first
        /// wins.
        /// </summary>
        private DynamicConfigurer<T> FindConfigurer<T>()
        {
            foreach (var configurerHolder in configurerHolders)
            {
                if (configurerHolder.Configurer() is DynamicConfigurer<T>)
                    return configurerHolder.Configurer() as DynamicConfigurer<T>;
            }
            return null;
        }

        protected void AddConfigurerFor<T>()
        {
            var configurer = new DynamicConfigurer<T>();
            var holder = new ConfigurerHolder<T>(configurer);
            configurerHolders.Add(holder);
        }

        private void RegisterDynamicConfigurers()
        {
            foreach (var holder in configurerHolders)
            {
                holder.RegisterTo(parsingManager);
            }
        }

        /// <summary>
        /// A missing key, or any exception thrown by the action, is logged with the key and the
        /// parser type and then swallowed, so one bad entry does not stop its sibling keys.
        /// </summary>
        public void TryParse(JsonNode parent, string key, Action<JsonNode> parseAction)
        {
            try
            {
                if (parent.ContainsKey(key))
                    parseAction.Invoke(parent[key]);
                else
                    Debug.LogErrorFormat("Couldn't find key \"{0}\" in in \"{1}\"  ", key, GetType());
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("There was some error in processing key \"{0}\" in \"{1}\" \n {2}", key, GetType(), ex);
            }
        }
        
        protected BalanceParseContext Context(string key, BalanceAction config)
        {
            return new BalanceParseContext {key = key, config = config, owner = this};
        }
        
        protected BalanceParseContext Context(string key, params BalanceParseContext[] children)
        {
            return new BalanceParseContext {key = key, owner = this, children = new List<BalanceParseContext>(children)};
        }

        protected BalanceAction<T> ConfigFor<T>(Action<T, JsonNode> configAction)
        {
            return new BalanceAction<T> {configurer = FindConfigurer<T>(), action = configAction};
        }

        protected static float IntToPercent(int value)
        {
            // Example: 25 becomes 0.25. Float division keeps the fraction, so 5 gives 0.05.
            return value / 100f;
        }
    }
}
