/*
 * An empty MonoBehaviour with no fields or behavior of its own.
 */
using UnityEngine;
using CYVOLIO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PGLevelPreview : MonoBehaviour
{

}
