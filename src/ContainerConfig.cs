/*
 * Base container asset holding an id, plus one static counter shared by all instances.
 */
using TelreTro;
using UnityEngine;


public class ContainerConfig : ScriptableObject
{
    [InspectorButton(100, "Generate Id", "GenerateId", false)]
    public int id;
    
    [HideInInspector]
    public static int idCounter = 1;
}
