/*
 * Adds an integer Icon value to an object that also requires a TextMeshPro.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshPro))]
public class PGTextMeshIconFont : MonoBehaviour 
{
	public int Icon;
}
