/*
 * Editor asset pairing an id, a sprite and a name; its static counter belongs to the class, not to
 * each asset.
 */
using TelreTro;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Game/Region Images")]
public class ImagesModel : ScriptableObject
{
    [InspectorButton(100, "Generate Id", "GenerateId", false)]
    public int id;
    
    [SpritePreview]
    public Sprite image;
    
    [PersianPreview]
    public string name = string.Empty;

    [HideInInspector]
    public static int idCounter = 1;
}
