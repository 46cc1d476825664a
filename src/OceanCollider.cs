/*
 * Keeps this ocean trigger under the player in x and z each frame and handles what falls into it.
 * The player jet or heli gets a splash, is hidden and starts GameManager's GameOver coroutine;
 * enemies and friendlies get a splash and are hidden; torpedoes are held at a fixed height.
 */
using UnityEngine;

public class OceanCollider : MonoBehaviour {
	
	public GameObject player;
	public bool collided;
	
	public PoolingManager PM;
	public GameManager GM;
	
	// Use this for initialization
	void Start () {
		
		GM = (GameManager)GameObject.FindWithTag("GameManager").GetComponent("GameManager");
		PM = (PoolingManager)GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager");
		
		try {
			// Looks for the jet first and falls back to the heli when no jet is tagged.
			player = GameObject.FindWithTag("PlayerJet");
			if(!player)
				player = GameObject.FindWithTag("PlayerHeli");
		} catch (System.Exception e) {
			player = GameObject.FindWithTag("PlayerHeli");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(player) {
			// Only x and z follow the player; y keeps the ocean's own height.
			Vector3 position = transform.position;
			position.x = player.transform.position.x;
			position.z = player.transform.position.z;
			transform.position = position;
		}

	}
	
	void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "PlayerJet" || other.transform.tag == "PlayerHeli") {
			PM.GetSplash(other.transform);
			other.gameObject.active = false;
			collided = true;
			StartCoroutine(GM.GameOver());
		}

		if(other.transform.tag == "Enemy" || other.transform.tag == "Friendly") {

			PM.GetSplash(other.transform);
			other.gameObject.active = false;
		}
		
		if(other.transform.tag == "Torpedo") {
			Vector3 torpedoPosition = other.transform.position;
			torpedoPosition.y = -8.9f;
			other.transform.position = torpedoPosition;
		}		
	}
}
