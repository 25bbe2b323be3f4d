/*
 * Once at Awake, on the chosen platform, either replaces every occurrence of searchText in the
 * TextMeshPro text with Text, or overwrites the whole text with Text.
 */
using System;

using UnityEngine;

public class PGPlatformTMHelper : MonoBehaviour
{
    public RuntimePlatform Platform;
    public TMPro.TextMeshPro m_TeshMesh;

    public bool isReplaceText;
    public string searchText;
    public string Text;

    public PGPlatformTMHelper()
    {
    }

    void Awake()
    {

        if (Application.platform == Platform && m_TeshMesh != null)
        {
            if (isReplaceText)
            {
                m_TeshMesh.text = m_TeshMesh.text.Replace(searchText, Text);
            }
            else
            {
                m_TeshMesh.text = Text;
            }
        }
    }


}
