/*
 * A convertor item config asset that adds one level config field, displayMinStage, to its base
 * type.
 */
using LorviRa;
using TelreTro;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[CreateAssetMenu(menuName = "Game/Items/Convertor Item/Special")]
public class SpecialConvertorItemConfig : ConvertorItemConfig
{
    public LevelConfig displayMinStage;
}
