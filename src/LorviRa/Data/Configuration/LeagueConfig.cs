/*
 * Asset for one league: the id LeagueDatabase keys it by, a description and an image.
 */
using UnityEngine;

namespace LorviRa.Data.Configuration {
    [CreateAssetMenu(menuName = "LorviRa/PvP/League Config")]
    public class LeagueConfig : ScriptableObject {
        public int id;
        public string description;
        public Sprite image;
    }
}
