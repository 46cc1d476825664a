/*
 * Keeps this trigger at the Player-tagged object's x and z each frame while keeping its own
 * height. A Player entering the trigger spawns a networked splash and sends Destroyed(false) to
 * the player's parent hierarchy. A Torpedo entering it is moved down to y -8.9.
 */
using UnityEngine;

[System.Serializable]
public class MultiplayerOceanCollider : MonoBehaviour {
	public GameObject player;
	public GameObject splashPrefab;
	public MultiplayerGameManager GM;
	
	public void Start(){
		GM = (MultiplayerGameManager)GameObject.FindWithTag("GameManager").GetComponent("MultiplayerGameManager");
		try {
			player = GameObject.FindWithTag("Player"); }
			
			catch
			(System.Exception ex) {
				player = GameObject.FindWithTag("Player");
			}
	}
	
	public void Update () {
		// When no Player-tagged object exists, the trigger stays where it is.
		if (GameObject.FindWithTag("Player")){
			player = GameObject.FindWithTag("Player");
			
			Vector3 position = transform.position;
			position.x = player.transform.position.x;
			position.z = player.transform.position.z;
			transform.position = position;
			}
	}
	
	 public void OnTriggerEnter (Collider other){
if(other.transform.tag == "Player"){
			// Network.Instantiate in group 0 creates the splash on every connected peer.
			GameObject splash = (GameObject)Network.Instantiate(splashPrefab, other.transform.position, other.transform.rotation,0);
			// BroadcastMessage reaches the parent and all of its children.
			other.transform.parent.transform.BroadcastMessage("Destroyed", false);
			}
			
			if(other.transform.tag == "Torpedo"){
				
				Vector3 torpedoPosition = other.transform.position;
				torpedoPosition.y = -8.9f;
				other.transform.position = torpedoPosition;
			}
			}
}
