/*
 * Keeps avatar configs in a dictionary keyed by their id. AvatarDatabaseConfigurer registers
 * itself for this type and feeds its avatars in through Add, and lookups then go by id or over all
 * values.
 */
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Base.Configuration;
using System.Collections.Generic;

public class AvatarDatabase : Service
{
    private Dictionary<int, AvatarConfig> database = new Dictionary<int, AvatarConfig>();

    public AvatarDatabase()
    {
        ServiceLocator.Find<ConfigurationManager>().Configure(this);
    }

    public void Add(AvatarConfig avatar)
    {
        // The first avatar added with a given id wins, and later ones with the same id are
        // silently ignored.
        if (!database.ContainsKey(avatar.id))
        {
            database.Add(avatar.id, avatar);
        }
    }

    public AvatarConfig GetById(int id)
    {
        if (!database.TryGetValue(id, out AvatarConfig avatar))
        {
            return null;
        }
        return avatar;
    }

    public ICollection<AvatarConfig> GetAll()
    {
        // Returns the dictionary's live value view, so avatars added later also show up in it.
        return database.Values;
    }
}
