/*
 * Holds the ResourceType enum, which names the three resources: wood, food and electro.
 */
using UnityEngine;

public class ResourceList {

	public enum ResourceType {
		wood,
		food,
		electro
	}

}
