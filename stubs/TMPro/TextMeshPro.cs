// Stand-in for Unity's TextMeshPro (TMPro): a text component that keeps its text and colour and lays its
// characters out on one plain line, centred on the object (advance 0.06 and height 0.07 per font size unit).
using UnityEngine;

namespace TMPro
{
	public struct TMP_CharacterInfo
	{
		public Vector3 topLeft, topRight, bottomLeft, bottomRight;
	}

	public class TMP_TextInfo
	{
		public TMP_CharacterInfo[] characterInfo;
	}

	public class TextMeshPro : MonoBehaviour
	{
		string m_text = "";
		string laidOut;
		TMP_TextInfo info;

		public Color color = Color.white;
		public float fontSize = 36f;
		public Material fontSharedMaterial;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public TMP_TextInfo textInfo
		{
			get { if (laidOut != m_text) ForceMeshUpdate(); return info; }
		}

		public void ForceMeshUpdate()
		{
			laidOut = m_text;
			int n = m_text.Length;
			float w = fontSize * 0.06f, h = fontSize * 0.07f, x0 = -n * w / 2;
			info = new TMP_TextInfo { characterInfo = new TMP_CharacterInfo[n] };
			for (int i = 0; i < n; i++)
			{
				float l = x0 + i * w, r = l + w;
				info.characterInfo[i] = new TMP_CharacterInfo
				{
					topLeft = new Vector3(l, h / 2, 0), topRight = new Vector3(r, h / 2, 0),
					bottomLeft = new Vector3(l, -h / 2, 0), bottomRight = new Vector3(r, -h / 2, 0)
				};
			}
		}
	}
}
