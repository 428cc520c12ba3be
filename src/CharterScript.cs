using UnityEngine;

/// <summary>
/// A traffic script that TrafficOn and TrafficOn1 switch on.
/// </summary>
public class CharterScript : MonoBehaviour
{
}
