/*
 * Holds a reference to the currently focused navigation item.
 */
using UnityEngine;

public class PGUINavigateManager : MonoBehaviour
{
    public PGUINavigateItem FocusedItem;
}
