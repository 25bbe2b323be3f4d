/*
 * Declares an empty component with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using I2.Loc;
using TMPro;
using DanielLochner.Assets.SimpleSideMenu;

public class PGExitAppHandler : MonoBehaviour {
}
