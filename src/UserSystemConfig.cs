/*
 * Asset holding each level's XP threshold and coin and gem rewards, which UserSystemModel looks up
 * by levelId.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/User System")]
public class UserSystemConfig : ScriptableObject
{
    public List<Level> levels;

    [System.Serializable]
    public class Level
    {
        public int levelId;
        public int maxXp;
        public int coinReward;
        public int gemReward;
    }
}
