using System.Collections.Generic;

/// <summary>
/// The badge notifications: ids grouped by tag (BaseGameNotificationCenter implements it).
/// </summary>
public interface GameNotificationCenter : Service
{
    void Notify(string tag, string id = null);

    void Consume(string tag);

    void Consume(string tag, string id);

    List<string> GetNotifications(string tag);

    bool HasNotification(string tag);

    bool HasNotification(string tag, string id);

    List<string> GetTags();
}
