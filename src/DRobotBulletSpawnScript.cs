using UnityEngine;

//Attached To :ShootPoint

public class DRobotBulletSpawnScript : MonoBehaviour
{

 //Connections
 public GameObject Player;
 public GameObject BulletGenerationPoint;

 /// <summary>
 /// Read when SetConnectionToPlayer runs. The aim updates every 0.3 s, so it can trail a moving
 /// player by up to that long.
 /// </summary>
 public float FacePlayerInterval = 0.3f;

 private Transform PlayerTransform;
 // The player's collider, found in SetConnectionToPlayer.
 private Collider PlayerBody;
 

 /// <summary>
 /// Player must be non-null.
 /// </summary>
 public void SetConnectionToPlayer(GameObject Player)
 {
  this.Player = Player;
  PlayerTransform = Player.transform;

  // The CharacterController holds the player's collider. Check the root
  // first; fall back to any collider in the hierarchy if the root has none.
  PlayerBody = Player.GetComponent<CharacterController>();
  if (PlayerBody == null)
   PlayerBody = Player.GetComponentInChildren<Collider>();

  InvokeRepeating("FacePlayer", 0.00001f, FacePlayerInterval);
 }

 /// <summary>
 /// Falls back to the root position when no collider was found.
 /// </summary>
 void FacePlayer()
 {
  // Aim at the centre of the collider, not the root transform.
  transform.LookAt(
   PlayerBody != null ? PlayerBody.bounds.center : PlayerTransform.position);
 }
}
