/*
 * Gold bar pickup data: a collect sound, a 150-point default value, the spinning and smoke parts,
 * and the MCP link set through SetMCPConnection.
 */
using UnityEngine;

public class GoldBarScript : MonoBehaviour {
	
	public AudioClip RingCollectSound;		
	public int PointValue = 150;
	
	
	public GameObject SpinningComponent,UpwardSmoke;
	public UpwardSmokeScript UpwardSmokeScript;
	public DirectFrameCallScript DirectFrameCallScript;

	public GameObject MCP;

	public void SetMCPConnection ( GameObject MCP ) {
		this.MCP = MCP;
	}
	
}
