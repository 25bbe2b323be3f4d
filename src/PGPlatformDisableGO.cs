/*
 * When enabled on the chosen platform, sets a target GameObject active or inactive to match
 * Action; with Self on, the target is this component's own GameObject.
 */
using System;

using UnityEngine;

public class PGPlatformDisableGO : MonoBehaviour
{
    public bool Action;
    public RuntimePlatform Platform;

    public GameObject GO;
    public bool Self = true;

    public PGPlatformDisableGO()
    {
    }

    void Awake()
    {
        if (Self)
            GO = gameObject;
    }

    void OnEnable()
    {
        if (Application.platform == Platform && GO != null)
        {
            GO.SetActive(Action);
        }
    }
}
