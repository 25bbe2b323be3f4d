/*
 * Empty component that the gesture recognizer requires alongside itself in tvOS builds.
 */
using UnityEngine;

public class TVOS_InputManager : MonoBehaviour
{
    
}
