/*
 * Activates each of two objects only when the app runs on its paired platform; otherwise both stay
 * inactive.
 */
using UnityEngine;

public class PGPlatformToggle : MonoBehaviour {

	public RuntimePlatform Platform1;
	public GameObject m_GameObject1;
	public RuntimePlatform Platform2;
	public GameObject m_GameObject2;

	void Awake(){
		if(m_GameObject1 != null)
			m_GameObject1.SetActive(false);
		if(m_GameObject2 != null)
			m_GameObject2.SetActive(false);

		// The two checks are independent, so if both platforms match, both objects are active.
		if(Application.platform == Platform1){
			if(m_GameObject1 != null){
				m_GameObject1.SetActive(true);
			}
		}

		if(Application.platform == Platform2){
			if(m_GameObject2 != null){
				m_GameObject2.SetActive(true);
			}
		}
	}
}
