using UnityEngine;

/// <summary>
/// The volcano rock that Custom_Trigger's challenge 9 shows and puts back.
/// </summary>
public class Volcano_Rock : MonoBehaviour {
}
