/*
 * Container asset with no members of its own, created from the OrderSlot menu.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Game/OrderSlot")]
public class OrderSlotConfig : ContainerConfig
{
    
}
