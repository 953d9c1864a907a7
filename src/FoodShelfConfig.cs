/*
 * Container asset with no members of its own, created from the Trash menu entry.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Game/Trash")]
public class FoodShelfConfig : ContainerConfig
{
    
}
