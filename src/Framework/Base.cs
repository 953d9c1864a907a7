using UnityEngine;

/// <summary>
/// Base of the game's components: the shared game manager and cached transforms.
/// </summary>
public class Base : MonoBehaviour
{
    private static TelreTro.Game cachedGameManager;
    private RectTransform cachedRectTransform;

    /// <summary>
    /// The scene's Game, found on first use and found again once the cached one is destroyed.
    /// Null while no Game exists.
    /// </summary>
    public static TelreTro.Game gameManager
    {
        get
        {
            if (cachedGameManager == null)
            {
                cachedGameManager = FindObjectOfType<TelreTro.Game>();
            }
            return cachedGameManager;
        }
    }

    public RectTransform rectTransform
    {
        get
        {
            if (cachedRectTransform == null)
            {
                cachedRectTransform = transform as RectTransform;
            }
            return cachedRectTransform;
        }
    }

    /// <summary>
    /// The parent's RectTransform, read each time because the parent can change.
    /// </summary>
    public RectTransform parentRectTransform
    {
        get { return transform.parent as RectTransform; }
    }

    public virtual bool Visible
    {
        set { gameObject.SetActive(value); }
    }

    public void DestroyGameObject(float delay = 0)
    {
        Destroy(gameObject, delay);
    }
}
