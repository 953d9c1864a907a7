/*
 * Keeps league configs in a dictionary keyed by their id. LeagueDatabaseConfigurer registers
 * itself for this type and feeds its leagues in through Add.
 */
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Base.Configuration;
using System.Collections.Generic;

public class LeagueDatabase : Service {
    private Dictionary<int, LeagueConfig> database = new Dictionary<int, LeagueConfig>();

    public LeagueDatabase() {
        ServiceLocator.Find<ConfigurationManager>().Configure(this);
    }

    public void Add(LeagueConfig leaguePlatorm) {
        // The first league added with a given id wins, and later duplicates are ignored.
        if (!database.ContainsKey(leaguePlatorm.id)) {
            database.Add(leaguePlatorm.id, leaguePlatorm);
        }
    }

    public LeagueConfig GetById(int id) {
        if (!database.TryGetValue(id, out LeagueConfig leaguePlatorm)) {
            // A missing id gives null rather than an exception.
            return null;
        }
        return leaguePlatorm;
    }

    public ICollection<LeagueConfig> GetAll() {
        return database.Values;
    }
}
