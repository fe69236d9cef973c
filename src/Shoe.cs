using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents the pair of shoes a player has equipped to play a match.
/// </summary>
public class Shoe : MonoBehaviour {
}
