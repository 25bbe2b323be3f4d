/*
 * Declares a static PGIADController slot that nothing here assigns.
 */
using UnityEngine;

public class PGIADController : MonoBehaviour
{
    public static PGIADController inst = null;
}
