using UnityEngine;

public class DestroyOnMobile : MonoBehaviour {

	void Start () {
		#if MOBILE_INPUT
		#else
		Destroy(gameObject);
		#endif
	}
}
