/*
 * A node in a tree that describes which JSON keys to read. A leaf carries a balance action and an
 * inner node carries children.
 */
using System.Collections.Generic;
using NiceJson;

namespace LorviRa.Foundation.Base.SplitTesting
{
    public class BalanceParseContext
    {
        public BasicRemoteBalanceParser owner;
        public string key;
        public BalanceParseContext parent;
        public BalanceAction config;
        public List<BalanceParseContext> children;

        public void ExecuteOn(JsonNode data)
        {
            // ExecuteOn climbs to the root first, so parsing starts from the top of the tree
            // whichever node it is called on.
            if (parent != null)
                parent.ExecuteOn(data);
            else
                Parse(data);
        }
        
        protected void Parse(JsonNode data)
        {
            // This node's own key is looked up once per child, and its value is handed to that
            // child, which then reads its own key inside it.
            if (config != null)
                owner.TryParse(data, key, config.Execute);
            else
                foreach (var child in children)
                    owner.TryParse(data, key,child.Parse);
        }
    }
}
