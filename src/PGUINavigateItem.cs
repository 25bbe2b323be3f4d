/*
 * Holds inspector links to neighbouring navigation items in four directions, plus a focus layer, a
 * default-focus flag, a tk2d UI item and a collider.
 */
using UnityEngine;

public class PGUINavigateItem : MonoBehaviour
{
    public PGUINavigateItem TopItem;
    public PGUINavigateItem RightItem;
    public PGUINavigateItem BottomItem;
    public PGUINavigateItem LeftItem;
    public GameObject FocusLayer;
    public bool DefaultSetFocus;
    public tk2dUIItem TKUIItem ;

    [HideInInspector]
    public BoxCollider _collider;

    private tk2dBaseSprite _s;
    private bool aktif;
    private float speed = 1.0f;

    private float alpha = 1.0f, dir = 1;

  
}
