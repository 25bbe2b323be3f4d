/*
 * Keeps a TextMesh and an optional shadow TextMesh showing the same text and font size; it also
 * runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextMesh))]
public class PGTextMesh : MonoBehaviour 
{	
	public TextMesh m_TextMesh;		// May be overridden if required
	public TextMesh m_Shadow;
	
	/// <summary>
	/// The getter returns this cached value, so changes made straight on the TextMesh are not
	/// reflected here.
	/// </summary>
	private string m_text = "PGTextMesh";
	
	void Awake()
	{
		if (m_TextMesh == null)
		{
			m_TextMesh = gameObject.GetComponent<TextMesh>();
		}
	}
	
	public string text 
	{
		get
		{
			return m_text;
		}
		set
		{
			m_text = value;
			
			// Update Text
			if (m_TextMesh != null)
				m_TextMesh.text = m_text;
			
			// Update Shadow
			if (m_Shadow != null)
				m_Shadow.text = m_text;
		}
	}
	
	public void SetFontSize(int size)
	{
		m_TextMesh.fontSize = size;
		if (m_Shadow != null) 
			m_Shadow.fontSize = size;
	}
}
