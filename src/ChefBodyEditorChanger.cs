/*
 * A MonoBehaviour with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;

public class ChefBodyEditorChanger : MonoBehaviour
{
    
}
