/*
 * Tracks pending notifications as sets of ids grouped under string tags. A tag's set is created on
 * its first Notify and dropped once it is emptied, so a tag is present only while it holds at
 * least one id.
 */
using System.Collections.Generic;

public class BaseGameNotificationCenter : GameNotificationCenter, Service {
    Dictionary<string, HashSet<string>> notifications = new Dictionary<string, HashSet<string>>();

    #region GameNotificationCenter
    public void Notify(string tag, string id) {
        if (HasNotification(tag)) {
            // The HashSet ignores an id that is already pending under this tag.
            notifications[tag].Add(id);
        } else {
            HashSet<string> collection = new HashSet<string>();
            collection.Add(id);
            notifications.Add(tag, collection);
        }
    }

    /// <summary>
    /// Drops every id under the tag at once, and an unknown tag is a no-op.
    /// </summary>
    public void Consume(string tag) {
        notifications.Remove(tag);
    }

    public void Consume(string tag, string id) {
        if (HasNotification(tag)) {
            notifications[tag].Remove(id);
            // Removing the empty set keeps HasNotification(tag) meaning that at least one id is
            // still pending.
            if (notifications[tag].Count == 0) {
                notifications.Remove(tag);
            }
        }
    }

    public List<string> GetNotifications(string tag) {
        if (HasNotification(tag)) {
            List<string> result = new List<string>();
            foreach(string id in notifications[tag]) {
                result.Add(id);
            }
            return result;
        }
        return new List<string>();
    }

    public bool HasNotification(string tag) {
        return notifications.ContainsKey(tag);
    }

    public bool HasNotification(string tag, string id) {
        return HasNotification(tag) && notifications[tag].Contains(id);
    }

    /// <summary>
    /// Returns a copy of the keys, so a caller can Consume tags while looping over the result.
    /// </summary>
    public List<string> GetTags() {
        List<string> result = new List<string>();
        foreach(string tag in notifications.Keys) {
            result.Add(tag);
        }
        return result;
    }
    #endregion
}
