/*
 * Asset describing one conversion: the convertor that runs it, the FoodConfig inputs it takes and
 * the FoodConfig it outputs.
 */
using TelreTro;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Operation")]
public class OperationConfig : ScriptableObject
{

	[HideInInspector]
	public static int idCounter = 1;

	[InspectorButton(100, "Generate Id", "GenerateId")]
	public int id;
	public ConvertorConfig convertor;
	public FoodConfig output;
	public List<FoodConfig> inputs = new List<FoodConfig>();

}
