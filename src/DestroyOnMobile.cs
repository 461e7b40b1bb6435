using UnityEngine;

public class DestroyOnMobile : MonoBehaviour {

	void Start () {
		#if MOBILE_INPUT
		Destroy(gameObject);
		#endif
	}
}
